/*
 * Reasons a Chartboost ad click can fail; values are implicit, so UriInvalid is 0 and the rest
 * count up, and inserting a member shifts every later number.
 */
namespace ChartboostSDK{
	public enum CBClickError {
		// The URI sent by the server was invalid, so could not be made into Uri or could not do Uri.Scheme.
		UriInvalid,
		// The URI sent by the server could not be recognized as data to call out under, so open a browser.
		UriUnrecognized,
		// The ad returned an age gate failure for the event.
		AgeGateFailure,
		// An internal failure prevented the processing of the request, generally indicating a bad asset cache.
		Internal
	}
}
