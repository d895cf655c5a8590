/*
 * Holds the route templates given to the Refit attributes of the API interfaces. Braces mark
 * placeholders that Refit fills from the method parameter of the same name, such as attemptId or
 * registrationId.
 */
namespace Data.RestApi
{
	/// <summary>
	/// The server paths of every REST API call, relative to the server address the HttpClient
	/// factory gives.
	/// </summary>
	internal static class RestApiRoutes
	{
		public const string PasswordAuthentication = "/api/authentication/password";
		public const string RefreshTokenAuthentication = "/api/authentication/refresh-token";
		public const string JsonWebTokenAuthentication = "/api/authentication/jwt";
		public const string AuthenticationAttempts = "/api/authentication/attempts";
		/// <summary>
		/// {attemptId} is filled from the Id of the attempt the caller passes, and each step of an
		/// attempt has its own route beneath this one.
		/// </summary>
		public const string AuthenticationAttemptPush = "/api/authentication/attempts/{attemptId}/push";
		public const string AuthenticationAttemptPasscode = "/api/authentication/attempts/{attemptId}/passcode";
		/// <summary>
		/// This route is used with POST to approve an attempt and with GET to wait for that
		/// approval.
		/// </summary>
		public const string AuthenticationAttemptPushApproval = "/api/authentication/attempts/{attemptId}/push/approval";
		public const string AuthenticationAttemptEmailOtp = "/api/authentication/attempts/{attemptId}/email-otp";
		public const string UserAuthenticationMethod = "/api/sso/users/{userName}/authentication-method";
		public const string UserSingleSignOnUrl = "/api/sso/users/{userName}/authentication-url";
		public const string TotpConfiguration = "/api/devices/totp-configuration";
		public const string Devices = "/api/devices";
		public const string Device = "/api/devices/{registrationId}";
		public const string Company = "/api/company";
		public const string AppCompatibility = "/api/compatibility";
		public const string DemoRequests = "/api/demo/requests";
		public const string UserProjects = "/api/users/{userId}/projects";
		/// <summary>
		/// Routes under /api/{projectCode} are scoped to one project, whose code is a path
		/// placeholder.
		/// </summary>
		public const string Document = "/api/{projectCode}/documents/{documentId}";
		public const string DashboardAccessToken = "/api/{projectCode}/dashboards/access-token";
		public const string ResourcePresetUrls = "/api/{projectCode}/resources/preset-urls";
		public const string Permissions = "/api/{projectCode}/permissions";
		public const string AutomationRules = "/api/{projectCode}/automation-rules";
		public const string ProjectPushNotifications = "/api/push-notifications/projects";
		public const string PushAuthentications = "/api/push-notifications/authentication";
		/// <summary>
		/// The me segment is literal, not a placeholder, so this route takes no parameter.
		/// </summary>
		public const string CurrentUserSupportConfigurations = "/api/users/me/support-configurations";
	}
}
