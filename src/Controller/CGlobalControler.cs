/*
 * Defines the controller event callback, which receives named parameters as a string-to-object
 * dictionary.
 */
using System;
using System.Collections.Generic;
using GameProtocol.LGI;

namespace Controller
{
	public delegate void EventHandler (Dictionary<string, object> param);
}
