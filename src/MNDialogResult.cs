using UnityEngine;


/// <summary>
/// Results a native dialog can return. Declaration order sets the integer values, starting with YES
/// at 0.
/// </summary>
public enum MNDialogResult {                         
	YES,											// Event constant that may be returned by API actions
	NO,												// Event constant that may be returned by API actions
	RATED,											// Event constant that may be returned by API actions
	REMIND,											// Event constant that may be returned by API actions
	DECLINED,										// Event constant that may be returned by API actions
	CLOSED											// Event constant that may be returned by API actions
}
