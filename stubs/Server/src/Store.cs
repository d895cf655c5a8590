using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using CoreWebApi.Models.Interface;
using CoreWebApi.Sync;

namespace Server
{
	/// <summary>
	/// Everything the server knows, in memory: the company, its users with their passwords, the
	/// projects with their members and synced entities, and the tokens handed out at sign-in.
	/// Loaded from the seed folder at start; pushes and registrations change it until the server stops.
	/// </summary>
	public class Store
	{
		public static readonly JsonSerializerOptions Json = new JsonSerializerOptions(JsonSerializerDefaults.Web)
		{
			Converters = { new JsonStringEnumConverter() }
		};

		private readonly object _lock = new object();
		private readonly Dictionary<string, (string UserId, DateTimeOffset Expires)> _accessTokens = new Dictionary<string, (string, DateTimeOffset)>();
		private readonly Dictionary<string, string> _refreshTokens = new Dictionary<string, string>();
		private readonly Dictionary<string, Attempt> _attempts = new Dictionary<string, Attempt>();

		public Store(string seedFolder)
		{
			SeedFolder = seedFolder;
			Company = Read<JsonObject>("company.json");
			Users = Read<List<User>>("users.json");
			Projects = Read<List<Project>>("projects.json");
			foreach (var project in Projects)
			{
				project.SeedCode = project.Code;
				project.Data = Held(Read<SyncPullUpsertDTO>(Path.Combine("projects", project.Code, "data.json")));
				project.Permissions = Read<JsonObject>(Path.Combine("projects", project.Code, "permissions.json"));
				project.AutomationRules = Read<JsonArray>(Path.Combine("projects", project.Code, "automation-rules.json"));
			}
		}

		public string SeedFolder { get; }

		public JsonObject Company { get; }

		public List<User> Users { get; }

		public List<Project> Projects { get; }

		public Dictionary<string, JsonNode> Devices { get; } = new Dictionary<string, JsonNode>();

		public Dictionary<(string Kind, string InstallationId), JsonNode> PushRegistrations { get; } = new Dictionary<(string, string), JsonNode>();

		public Dictionary<string, List<JsonNode>> SupportConfigurations { get; } = new Dictionary<string, List<JsonNode>>();

		public TimeSpan AccessTokenLifetime { get; } = TimeSpan.FromHours(1);

		private T Read<T>(string path) => JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(SeedFolder, path)), Json);

		/// <summary>
		/// The seed's records as the server holds them: each synced and received as it was created,
		/// where the seed gives no other date (a device shows a record's received date).
		/// </summary>
		private static SyncPullUpsertDTO Held(SyncPullUpsertDTO data)
		{
			foreach (var entity in typeof(SyncPullUpsertDTO).GetProperties().SelectMany(p => ((IList)p.GetValue(data)).Cast<object>()))
				foreach (var date in new[] { "SyncedDate", "ReceivedDate" }.Select(name => entity.GetType().GetProperty(name)).Where(d => d != null && (DateTime)d.GetValue(entity) == default))
					date.SetValue(entity, entity.GetType().GetProperty("CreatedDate").GetValue(entity));
			return data;
		}

		public User FindUser(string userName)
		{
			lock (_lock)
				return Users.FirstOrDefault(u => string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase) || string.Equals(u.Email, userName, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// The user whose password this is, or null.
		/// </summary>
		public User CheckPassword(string userName, string password)
		{
			var user = FindUser(userName);
			return user != null && user.Password == password ? user : null;
		}

		/// <summary>
		/// The access and refresh tokens of a new session of the user.
		/// </summary>
		public (string AccessToken, string RefreshToken) BeginSession(User user)
		{
			var accessToken = NewToken();
			var refreshToken = NewToken();
			lock (_lock)
			{
				_accessTokens[accessToken] = (user.Id, DateTimeOffset.UtcNow + AccessTokenLifetime);
				_refreshTokens[refreshToken] = user.Id;
			}
			return (accessToken, refreshToken);
		}

		/// <summary>
		/// The user a refresh token was given to, which it is then spent for, or null.
		/// </summary>
		public User SpendRefreshToken(string refreshToken, string userId)
		{
			lock (_lock)
			{
				if (refreshToken == null || !_refreshTokens.TryGetValue(refreshToken, out var owner) || (userId != null && owner != userId))
					return null;
				_refreshTokens.Remove(refreshToken);
				return Users.First(u => u.Id == owner);
			}
		}

		/// <summary>
		/// The user a live access token was given to, or null.
		/// </summary>
		public User UserOfAccessToken(string accessToken)
		{
			lock (_lock)
				return accessToken != null && _accessTokens.TryGetValue(accessToken, out var session) && session.Expires > DateTimeOffset.UtcNow
					? Users.First(u => u.Id == session.UserId)
					: null;
		}

		/// <summary>
		/// The registered devices of the user.
		/// </summary>
		public List<JsonNode> DevicesOf(User user)
		{
			lock (Devices)
				return Devices.Values.Where(d => (string)d["userId"] == user.Id).ToList();
		}

		public Attempt BeginAttempt(User user)
		{
			var attempt = new Attempt { Id = NewToken(), User = user };
			lock (_lock)
				_attempts[attempt.Id] = attempt;
			return attempt;
		}

		public Attempt FindAttempt(string attemptId)
		{
			lock (_lock)
				return attemptId != null && _attempts.TryGetValue(attemptId, out var attempt) ? attempt : null;
		}

		/// <summary>
		/// The user of an attempt, which it then closes, or null.
		/// </summary>
		public User EndAttempt(string attemptId)
		{
			lock (_lock)
				return _attempts.Remove(attemptId, out var attempt) ? attempt.User : null;
		}

		/// <summary>
		/// A demo account: a new user (the e-mail address as user name, a new password) and a new
		/// project made from the seed's first one as the seed folder holds it, with the user in its
		/// first team. Null when the address is taken.
		/// </summary>
		public (User User, Project Project) CreateDemo(string name, string email)
		{
			var seed = Read<List<Project>>("projects.json")[0];
			lock (_lock)
			{
				if (FindUser(email) != null)
					return (null, null);
				var user = new User { Id = "u-" + NewToken().Substring(0, 12), UserName = email, Email = email, DisplayName = name ?? email, Password = NewToken().Substring(0, 16), CreatedDate = DateTimeOffset.UtcNow, Locale = "en-US" };
				var number = Projects.Count;
				var project = new Project
				{
					Id = seed.Id + "-demo-" + number, Code = seed.Code + "-DEMO-" + number, DisplayName = seed.DisplayName + " (demo)", Language = seed.Language, TimeZone = seed.TimeZone,
					CreatedDate = DateTimeOffset.UtcNow, Tags = seed.Tags, Members = { user.Id }, SeedCode = seed.Code,
					Data = Held(Read<SyncPullUpsertDTO>(Path.Combine("projects", seed.Code, "data.json"))),
					Permissions = Read<JsonObject>(Path.Combine("projects", seed.Code, "permissions.json")),
					AutomationRules = Read<JsonArray>(Path.Combine("projects", seed.Code, "automation-rules.json"))
				};
				var team = project.Data.Teams[0];
				project.Data.Users.Add(new SyncUserDTO { Id = user.Id, DisplayName = user.DisplayName, Email = user.Email, DefaultTeamId = team.Id, Locale = user.Locale, Current = true, CreatedDate = user.CreatedDate.UtcDateTime });
				project.Data.TeamUsers.Add(new SyncTeamUserDTO { Id = "tu-" + user.Id, UserId = user.Id, TeamId = team.Id, CreatedDate = user.CreatedDate.UtcDateTime });
				Users.Add(user);
				Projects.Add(project);
				return (user, project);
			}
		}

		public Project ProjectOf(User user, string projectCode) => ProjectsOf(user).FirstOrDefault(p => p.Code == projectCode);

		public List<Project> ProjectsOf(User user)
		{
			lock (_lock)
				return Projects.Where(p => p.Members.Contains(user.Id)).ToList();
		}

		public static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();

		public class User
		{
			public string Id { get; set; }
			public string UserName { get; set; }
			public string Password { get; set; }
			public string DisplayName { get; set; }
			public string Email { get; set; }
			public DateTimeOffset CreatedDate { get; set; }
			public string Locale { get; set; }
		}

		/// <summary>
		/// A sign-in whose password was right, waiting for its second factor.
		/// </summary>
		public class Attempt
		{
			public string Id { get; set; }
			public User User { get; set; }
			public string EmailCode { get; set; }
			public TaskCompletionSource<bool> Approval { get; } = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
		}

		public class Project
		{
			private readonly object _lock = new object();

			public string Id { get; set; }
			public string Code { get; set; }
			public string DisplayName { get; set; }
			public string Language { get; set; }
			public string TimeZone { get; set; }
			public DateTimeOffset CreatedDate { get; set; }
			public List<string> Tags { get; set; } = new List<string>();
			public List<string> Members { get; set; } = new List<string>();

			/// <summary>
			/// The seed project whose resource files this one holds.
			/// </summary>
			[JsonIgnore]
			public string SeedCode { get; set; }

			[JsonIgnore]
			public SyncPullUpsertDTO Data { get; set; }

			[JsonIgnore]
			public JsonObject Permissions { get; set; }

			[JsonIgnore]
			public JsonArray AutomationRules { get; set; }

			[JsonIgnore]
			public DateTimeOffset? SyncedDate { get; private set; }

			/// <summary>
			/// What the project holds now, as one pull.
			/// </summary>
			public SyncPullDTO Pull() => Pull(int.MaxValue).Single();

			/// <summary>
			/// What the project holds now, in pulls of at most <paramref name="maxChunkSize"/>
			/// entities each, the lists in their order (the order the device resolves them in).
			/// </summary>
			public IEnumerable<SyncPullDTO> Pull(int maxChunkSize)
			{
				var chunks = new List<SyncPullDTO> { new SyncPullDTO() };
				var size = 0;
				lock (_lock)
				{
					foreach (var property in typeof(SyncPullUpsertDTO).GetProperties())
						foreach (var entity in (IList)property.GetValue(Data))
						{
							if (size++ == maxChunkSize)
							{
								chunks.Add(new SyncPullDTO());
								size = 1;
							}
							((IList)property.GetValue(chunks[^1].Upsert)).Add(entity);
						}
				}
				return chunks;
			}

			/// <summary>
			/// Stores what a device sent, each entity over the one of its id, stamped with the time
			/// the server got it; a new issue or process without a number gets the next one.
			/// </summary>
			public SyncPushResultDTO Push(SyncPushDTO push)
			{
				var now = DateTime.UtcNow;
				lock (_lock)
				{
					foreach (var property in typeof(SyncPushDTO).GetProperties())
					{
						var target = typeof(SyncPullUpsertDTO).GetProperty(PullListName(property.Name));
						var stored = (IList)target.GetValue(Data);
						foreach (var entity in ((IEnumerable)property.GetValue(push)).Cast<ISyncedEntity>())
						{
							Stamp(entity, now);
							if (entity is SyncIssueDTO { Number: <= 0 } issue)
								issue.Number = Data.Issues.Select(i => i.Number).DefaultIfEmpty().Max() + 1;
							if (entity is SyncProcessDTO { Number: <= 0 } process)
								process.Number = Data.Processes.Select(p => p.Number).DefaultIfEmpty().Max() + 1;
							var index = stored.Cast<ISyncedEntity>().ToList().FindIndex(e => e.Id == entity.Id);
							if (index >= 0)
								stored[index] = entity;
							else
								stored.Add(entity);
						}
					}
					SyncedDate = now;
				}
				return new SyncPushResultDTO { SyncedDate = now, Locations = push.Locations, Issues = push.Issues, Processes = push.Processes };
			}

			/// <summary>
			/// The pull list a push list goes to: the push names the participants and linked
			/// documents otherwise.
			/// </summary>
			private static string PullListName(string pushListName) => pushListName switch
			{
				nameof(SyncPushDTO.IssueParticipants) => nameof(SyncPullUpsertDTO.IssueUserParticipants),
				nameof(SyncPushDTO.FormParticipants) => nameof(SyncPullUpsertDTO.FormUserParticipants),
				nameof(SyncPushDTO.ProcessParticipants) => nameof(SyncPullUpsertDTO.ProcessUserParticipants),
				nameof(SyncPushDTO.LinkedDocuments) => nameof(SyncPullUpsertDTO.Documents),
				_ => pushListName
			};

			private static void Stamp(ISyncedEntity entity, DateTime now)
			{
				foreach (var name in new[] { "SyncedDate", "ReceivedDate" })
					entity.GetType().GetProperty(name)?.SetValue(entity, now);
			}
		}
	}
}
