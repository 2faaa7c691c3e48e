/// <summary>
/// Outcomes of an Instagram post; RESULT_OK is 0 and the later members count up from 1.
/// </summary>
public enum InstagramPostResult {
	RESULT_OK = 0,
	NO_APPLICATION_INSTALLED,
	USER_CANCELLED,
	SYSTEM_VERSION_ERROR,
	INTERNAL_EXCEPTION,
}
