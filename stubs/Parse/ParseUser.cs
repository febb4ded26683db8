// Stand-in for the Parse SDK: ParseUser (sign-up, log-in with a checked password, the current user kept in Parse.settings).
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Parse.Internal;

namespace Parse
{
	public class ParseUser : ParseObject
	{
		static readonly object currentLock = new object();
		static ParseUser current;
		static bool currentLoaded;

		internal string password;

		public string Username
		{
			get { return GetField<string>("username"); }
			set { SetField("username", value); }
		}

		public string Password
		{
			set { password = value; }
		}

		public string SessionToken { get; internal set; }

		/// <summary>True for the signed-in user on this device, read locally without a server call.</summary>
		public bool IsAuthenticated
		{
			get
			{
				var user = CurrentUser;
				return SessionToken != null && user != null && user.ObjectId == ObjectId;
			}
		}

		/// <summary>The user last signed up or logged in on this device, restored from Parse.settings after a restart.</summary>
		public static ParseUser CurrentUser
		{
			get
			{
				lock (currentLock)
				{
					if (!currentLoaded)
					{
						currentLoaded = true;
						var row = ParseStore.ReadSettings()["currentUser"] as JObject;
						if (row != null)
						{
							current = (ParseUser)ParseStore.FromRow("_User", row, null, null, typeof(ParseUser));
							current.SessionToken = (string)row["sessionToken"];
						}
					}
					return current;
				}
			}
		}

		/// <summary>Reads the current user again from Parse.settings, as the class now registered for users, if it was read as another.</summary>
		internal static void Reload(System.Type userType)
		{
			lock (currentLock)
			{
				if (current != null && !userType.IsInstanceOfType(current)) currentLoaded = false;
			}
		}

		public Task SignUpAsync()
		{
			var changes = Changes();
			return Task.Run(() => ParseStore.Access(db =>
			{
				if (string.IsNullOrEmpty(Username))
					throw new ParseException(ParseException.ErrorCode.UsernameMissing, "Cannot sign up user with an empty name.");
				if (string.IsNullOrEmpty(password))
					throw new ParseException(ParseException.ErrorCode.PasswordMissing, "Cannot sign up user with an empty password.");
				if (db.Rows("_User").Any(row => (string)row["username"] == Username))
					throw new ParseException(ParseException.ErrorCode.UsernameTaken, "Account already exists for this username.");
				SessionToken = "r:" + ParseStore.NewId(32);
				SetCurrent(this, db.Save(changes));
				return 0;
			}));
		}

		public static Task<ParseUser> LogInAsync(string username, string password)
		{
			return Task.Run(() => ParseStore.Access(db =>
			{
				var row = db.Rows("_User").FirstOrDefault(r => (string)r["username"] == username);
				if (row == null || (string)row["password"] != ParseStore.Hash(password ?? string.Empty))
					throw new ParseException(ParseException.ErrorCode.ObjectNotFound, "Invalid username/password.");
				var user = (ParseUser)db.Materialize("_User", row, null, typeof(ParseUser));
				if (row["sessionToken"] == null)
				{
					row["sessionToken"] = "r:" + ParseStore.NewId(32);
					db.Changed = true;
				}
				user.SessionToken = (string)row["sessionToken"];
				SetCurrent(user, row);
				return user;
			}));
		}

		public static Task LogOutAsync()
		{
			return Task.Run(() => SetCurrent(null, null));
		}

		/// <summary>Makes user the device's current user and writes it (its row, with the session token) to Parse.settings.</summary>
		internal static void SetCurrent(ParseUser user, JObject row)
		{
			lock (currentLock)
			{
				current = user;
				currentLoaded = true;
				ParseStore.WriteSettings("currentUser", user == null ? null : ParseStore.WithoutPassword(row));
			}
		}
	}
}
