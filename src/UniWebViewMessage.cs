using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This struct retains all information sent by a message, with extra parsing.
/// </summary>
/// <description>
/// Only one field, the `rawMessage`, is initialized on the struct creation. If you want to use this object, you need
/// to initialize it with a raw message string first.
/// The def of a url message is `[scheme]://[path]?[key1]=[value1]&[key2]=[value2]...`. The path and arguments are
/// parsed and stored in this structure for convenient lazy access. You can always access the raw value of this message.
/// </description>
public struct UniWebViewMessage {
	/// <summary>
	/// The raw string of the message.
	/// </summary>
	public string rawMessage { get; private set; }

	/// <summary>
	/// The scheme field of the message. The scheme identified the message.
	/// </summary>
	/// <example>
	/// For a message `uniwebview://, the scheme is `uniwebview`, but not including the `://`.
	/// </example>
	public string scheme { get; private set; }

	/// <summary>
	/// The path of the message. It is the `path` part after the '://'.
	/// </summary>
	/// <example>
	/// For a message `uniwebview://imageClicked, the path is `imageClicked` without any prefix and postfix.
	/// If there is extra arguments, they will be removed from the end of the path.
	/// </example>
	public string path { get; private set; }

	/// <summary>
	/// The arguments in dictionary for attach to the message. It is the `key1=value1&key2=value` part after the `?`.
	/// </summary>
	/// <description>
	/// WWW:UnEscapeURL is applied for the values of the arguments. So the back-slash and plus is removed. In Unity
	/// version, only UTF-8 string is supported.
	/// </description>
	/// <example>
	/// For message `uniwebview://imageClicked?x=100&y=200`, the path is `imageClicked` and the arguments are
	/// [{"x", "100"}, {"y", "200"}].
	/// </example>
	public Dictionary<string, string> args { get; private set; }

	/// <summary>
	/// Constructs a UniWebViewMessage object from raw message string.
	/// </summary>
	/// <param name="rawMessage">The raw message string from web view. It must be a valid message format.</param>
	public UniWebViewMessage(string rawMessage) : this() {
		this.rawMessage = rawMessage;
		string[] firstSplitUp = rawMessage.Split( new string[]{"://"}, System.StringSplitOptions.None);
    	if (firstSplitUp.Length >= 2) {
			scheme = firstSplitUp[0];
			string remains = string.Empty;
			for (int i = 1; i < firstSplitUp.Length; i++) {
				remains += (i > 1 ? "://" : "") + firstSplitUp[i];
			}

			string[] secondSplitUp = remains.Split('?');
			path = secondSplitUp[0];

			args = new Dictionary<string, string>();
			if (secondSplitUp.Length > 1) {
				string[] paramStrings = secondSplitUp[1].Split('&');
				foreach (var param in paramStrings) {
					string[] keyvalue = param.Split('=');
					if (keyvalue.Length > 1) {
						args[keyvalue[0]] = WWW.UnEscapeURL(keyvalue[1]);
					}				
				}
			}
		} else {
			Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: "+ rawMessage);
		}
    }
}
