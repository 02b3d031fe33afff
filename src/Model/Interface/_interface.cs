/*
 * Interfaces for a controller and view that exchange string-named calls with string-keyed
 * parameters, a participant in a back-key stack, and a byte-keyed response callback.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Model.Interface
{
	public interface IController
	{
		void StartController(IView view);
		void OnHandleEvent(string Function, Dictionary<string, object> Params = null);
	}

	public interface IView
	{
		void OnUpdateUI(string Function, Dictionary<string, object> Params);
	}

	public interface IEscapable
	{
		void AttachToStack ();
		bool OnEscape ();
		void DetachFromStack ();
	}
}

namespace Model.Listener
{
	/// <summary>
	/// Data is keyed by byte, unlike the string-keyed parameters used by IController and IView.
	/// </summary>
	public delegate void HandleResponse(string CodeRun, Dictionary<byte, object> Data);
}
