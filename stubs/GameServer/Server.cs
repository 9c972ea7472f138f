// Stand-in of the game's server: answers the game's API over HTTP on 127.0.0.1 (a free port) from a state held in
// memory, seeded from the JSON files under data/ beside this assembly. data/apis.json says, for each API name, what it
// stores from the request and which parts of the state it answers with; no game rules are played here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
	public class Server
	{
		// result codes of the game's StatusCode enum that the server itself gives
		const int UNKNOWN_ERROR = 1, SESSION_ERROR = 3, USER_NOT_FOUND = 6, USER_ALREADY_EXISTS = 7;
		const int TERMINAL_CHANGE_USER_PASSWORD_IS_NOT_CORRECT = 316;

		static readonly JsonDocumentOptions ReadOptions = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
		static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		HttpListener listener;
		readonly object gate = new object();
		readonly List<string> log = new List<string>();
		readonly Dictionary<string, int> forced = new Dictionary<string, int>();
		readonly Dictionary<string, JsonObject> users = new Dictionary<string, JsonObject>();	// user id -> the user's state
		readonly Dictionary<string, string> uuids = new Dictionary<string, string>();		// uuid -> user id
		readonly Dictionary<string, string> sessions = new Dictionary<string, string>();	// session id -> user id
		readonly Dictionary<string, int> masterVersions = new Dictionary<string, int>();
		readonly Dictionary<string, string> masters = new Dictionary<string, string>();
		JsonObject settings, apis, world, newUser;
		string dataDir, lastUser;
		int nextUserId;

		/// <summary>"http://127.0.0.1:PORT/"</summary>
		public string Url { get; private set; }

		/// <summary>Whether a uuid seen for the first time logs in as the existing user of the seed (data/server.json
		/// "auto_login"); when false its login answers USER_NOT_FOUND and the game creates a new user.</summary>
		public bool AutoLogin { get; set; }

		/// <summary>One line per request: "api request -> answer".</summary>
		public IReadOnlyList<string> Log { get { lock (log) { return log.ToArray(); } } }

		public static Server Start()
		{
			var server = new Server();
			server.dataDir = Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "data");
			server.Load(server.dataDir);
			for (int attempt = 0; ; attempt++) {
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				var l = new HttpListener();
				l.Prefixes.Add("http://127.0.0.1:" + port + "/");
				try {
					l.Start();
				} catch (HttpListenerException) when (attempt < 20) {
					l.Close();
					continue;
				}
				server.listener = l;
				server.Url = "http://127.0.0.1:" + port + "/";
				break;
			}
			Task.Run(server.Serve);
			return server;
		}

		public void Stop()
		{
			try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
		}

		/// <summary>Test hook: API <paramref name="api"/> answers <paramref name="code"/> from now on (0 ends it).</summary>
		public void ForceResultCode(string api, int code)
		{
			lock (gate) {
				if (code == 0) forced.Remove(api); else forced[api] = code;
			}
		}

		/// <summary>Test hook: the state as the seed has it (users, sessions, world, no forced codes), as after Start.</summary>
		public void Reset()
		{
			lock (gate) {
				users.Clear(); uuids.Clear(); sessions.Clear(); forced.Clear(); masters.Clear(); masterVersions.Clear();
				lastUser = null; nextUserId = 0;
				Load(dataDir);
			}
		}

		void Load(string dir)
		{
			settings = ReadObject(Path.Combine(dir, "server.json"));
			apis = ReadObject(Path.Combine(dir, "apis.json"));
			world = ReadObject(Path.Combine(dir, "world.json"));
			newUser = ReadObject(Path.Combine(dir, "new_user.json"));
			AutoLogin = (bool?)settings["auto_login"] ?? false;
			foreach (var file in Directory.GetFiles(Path.Combine(dir, "users"), "*.json")) {
				var state = ReadObject(file);
				string id = state["user"]["id"].ToString();
				users[id] = state;
				if (state["uuid"] != null) uuids[(string)state["uuid"]] = id;
				nextUserId = Math.Max(nextUserId, int.Parse(id) + 1);
			}
			string masterDir = Path.Combine(dir, "masters");
			var versions = File.Exists(Path.Combine(dir, "masters.json")) ? ReadObject(Path.Combine(dir, "masters.json")) : new JsonObject();
			if (Directory.Exists(masterDir)) {
				foreach (var file in Directory.GetFiles(masterDir)) {
					string table = Path.GetFileNameWithoutExtension(file);
					masters[table] = File.ReadAllText(file);
					masterVersions[table] = (int?)versions[table] ?? 1;
				}
			}
		}

		static JsonObject ReadObject(string file)
		{
			return (JsonObject)JsonNode.Parse(File.ReadAllText(file), null, ReadOptions);
		}

		async Task Serve()
		{
			while (listener.IsListening) {
				HttpListenerContext context;
				try {
					context = await listener.GetContextAsync();
				} catch (Exception) {
					break;
				}
				try {
					Handle(context);
				} catch (Exception e) {
					lock (log) { log.Add(context.Request.Url.AbsolutePath + " -> server error: " + e.Message); }
					try { context.Response.StatusCode = 500; context.Response.Close(); } catch (Exception) { }
				}
			}
		}

		void Handle(HttpListenerContext context)
		{
			var request = context.Request;
			string path = request.Url.AbsolutePath.TrimEnd('/');
			string api = path.Substring(path.LastIndexOf('/') + 1);
			string body;
			using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();

			// the request: the JSON body's fields, then the query's parameters
			JsonObject fields = null;
			if (body.Trim().Length > 0) {
				try { fields = JsonNode.Parse(body, null, ReadOptions) as JsonObject; } catch (JsonException) { }
			}
			fields = fields ?? new JsonObject();
			var bodyFields = (JsonObject)fields.DeepClone();
			foreach (string key in request.QueryString.AllKeys) {
				if (key != null && key != "client_type" && key != "client_version" && fields[key] == null) fields[key] = request.QueryString[key];
			}

			JsonObject answer;
			lock (gate) answer = Answer(api, fields, bodyFields, request.Headers["X-BFB-SessionId"]);
			string text = answer.ToJsonString(WriteOptions);
			lock (log) { log.Add(api + " " + fields.ToJsonString(WriteOptions) + " -> " + (text.Length > 2000 ? text.Substring(0, 2000) + "..." : text)); }

			byte[] bytes = Encoding.UTF8.GetBytes(text);
			context.Response.ContentType = "application/json; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		/// <summary>What one request, already parsed, gets.</summary>
		JsonObject Answer(string api, JsonObject request, JsonObject body, string session)
		{
			var now = DateTime.Now;
			var answer = new JsonObject {
				["result_code"] = 0,
				["time"] = now.ToString("yyyyMMdd HHmmss", CultureInfo.InvariantCulture),
				["gmt_offset"] = ((int)TimeZoneInfo.Local.GetUtcOffset(now).TotalSeconds).ToString(CultureInfo.InvariantCulture),
			};
			var spec = apis[api] as JsonObject;
			if (spec == null) {
				answer["result_code"] = UNKNOWN_ERROR;	// an API that data/apis.json does not name
				return answer;
			}
			var context = new Context { Request = request, Body = body };
			string userId = null;
			if (session != null) sessions.TryGetValue(session, out userId);
			context.User = Find(userId ?? lastUser);

			int code;
			if (forced.TryGetValue(api, out code)) {
				answer["result_code"] = code;
				context.Target = context.User;
				AddAnswer(answer, spec, context);
				return answer;
			}

			string uuid = (string)request["uuid"];
			switch ((string)spec["kind"]) {
			case "login":
				if (uuid == null || !uuids.TryGetValue(uuid, out userId)) {
					if (!AutoLogin || uuid == null) return Fail(answer, USER_NOT_FOUND);
					userId = settings["existing_user"].ToString();
					uuids[uuid] = userId;
				}
				context.User = StartSession(userId, answer);
				break;
			case "create_user":
				if (uuid == null) return Fail(answer, USER_NOT_FOUND);
				if (uuids.ContainsKey(uuid)) return Fail(answer, USER_ALREADY_EXISTS);
				userId = (nextUserId++).ToString(CultureInfo.InvariantCulture);
				var state = (JsonObject)newUser.DeepClone();
				state["user"]["id"] = int.Parse(userId);
				state["user"]["invitation_id"] = "INV" + userId;	// the code a friend types to invite this user
				users[userId] = state;
				uuids[uuid] = userId;
				context.User = StartSession(userId, answer);
				break;
			case "change_terminal":
				string owner = null;
				foreach (var pair in users) {
					if ((string)pair.Value["user"]["invitation_id"] != (string)request["invitation_id"]) continue;
					// the password is kept as typed in the options (save_user_password); the game sends its SHA-256 with its salt
					string password = (string)pair.Value["password"];
					if (password == null || Sha256(password + (string)settings["password_salt"]) != (string)request["password"]) return Fail(answer, TERMINAL_CHANGE_USER_PASSWORD_IS_NOT_CORRECT);
					owner = pair.Key;
					break;
				}
				if (owner == null || uuid == null) return Fail(answer, USER_NOT_FOUND);
				uuids[uuid] = owner;
				context.User = users[owner];
				break;
			case "master_versions":
			case "masters":
				var versions = new JsonObject();
				var texts = new JsonObject();
				foreach (var pair in masterVersions) {
					versions[pair.Key] = pair.Value;
					texts[pair.Key] = masters[pair.Key];
				}
				answer["versions"] = versions;
				if ((string)spec["kind"] == "masters") answer["masters"] = texts;
				break;
			default:
				if (context.User == null && !((bool?)spec["public"] ?? false)) return Fail(answer, SESSION_ERROR);
				break;
			}

			// the user a request names with "user_id", else the user of the session
			context.Target = Find(request["user_id"]?.ToString()) ?? context.User;
			if (spec["keep"] is JsonArray keep) {
				foreach (var field in keep) body.Remove((string)field);
			}
			if (spec["store"] is JsonObject store) {
				foreach (var pair in store) {
					var value = Eval(pair.Value, context, null, 0);
					if (value != null) Put(pair.Key, value, context);
				}
			}
			AddAnswer(answer, spec, context);
			return answer;
		}

		static string Sha256(string text)
		{
			return Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
		}

		static JsonObject Fail(JsonObject answer, int code)
		{
			answer["result_code"] = code;
			return answer;
		}

		JsonObject Find(string userId)
		{
			JsonObject state = null;
			if (userId != null) users.TryGetValue(userId, out state);
			return state;
		}

		JsonObject StartSession(string userId, JsonObject answer)
		{
			string session = Guid.NewGuid().ToString("N");
			sessions[session] = userId;
			lastUser = userId;
			answer["session_id"] = session;
			answer["user_id"] = int.Parse(userId);
			return users[userId];
		}

		void AddAnswer(JsonObject answer, JsonObject spec, Context context)
		{
			if (!(spec["answer"] is JsonObject fields)) return;
			foreach (var pair in fields) {
				var value = Eval(pair.Value, context, null, 0);
				if (value != null || pair.Value == null || IsNull(pair.Value, context)) answer[pair.Key] = value;
			}
		}

		/// <summary>Whether a template that found nothing stopped at "@null" (its keys all there).</summary>
		bool IsNull(JsonNode template, Context context)
		{
			if (template.GetValueKind() != JsonValueKind.String) return false;
			foreach (var path in ((string)template).Split('|')) {
				if (path.StartsWith("@null") && !Keys(path, context, null).Contains(null)) return true;
			}
			return false;
		}

		class Context
		{
			public JsonObject Request, Body, User, Target;
		}

		/// <summary>
		/// A template: strings "@root.key.key..." are replaced by that part of the state, the rest is copied.
		/// Roots: user (of the session), target (the user the request names by user_id, else the user), self (the
		/// state that holds the string: a part of the state may itself hold such strings), world, request (query and
		/// body), body (the request's JSON body), users.ID (users.*.x: x of every user by id; users.[ID,ID].x: a list;
		/// users.field=value.x: a list, of the users whose "user" has that value),
		/// now (the time), url (the server's). A key of a list is an index (negative: from the end) or "field=value".
		/// A key "{path}" is the value at that path; "@a|@b" is the first that is there; "@@..." is the text "@...".
		/// "@null" is null, there when its keys are ("@null.{request.x}": when the request has x): an answer's field
		/// that comes to it is null, where one that finds nothing is left out.
		/// </summary>
		JsonNode Eval(JsonNode template, Context context, JsonObject self, int depth)
		{
			if (depth > 32) throw new InvalidOperationException("templates refer to each other in a loop");
			switch (template) {
			case null:
				return null;
			case JsonObject obj:
				var copy = new JsonObject();
				foreach (var pair in obj) copy[pair.Key] = Eval(pair.Value, context, self, depth + 1);
				return copy;
			case JsonArray array:
				var list = new JsonArray();
				foreach (var item in array) list.Add(Eval(item, context, self, depth + 1));
				return list;
			}
			if (template.GetValueKind() == JsonValueKind.String && ((string)template).StartsWith("@")) {
				if (((string)template).StartsWith("@@")) return ((string)template).Substring(1);
				foreach (var path in ((string)template).Split('|')) {
					if (path.StartsWith("@null")) {
						if (Keys(path, context, self).Contains(null)) continue;
						return null;
					}
					JsonObject owner;
					var found = Resolve(path.TrimStart('@'), context, self, out owner);
					if (found != null) return Eval(found, context, owner, depth + 1);
				}
				return null;
			}
			return template.DeepClone();
		}

		JsonNode Resolve(string path, Context context, JsonObject self, out JsonObject owner)
		{
			var keys = Keys(path, context, self);
			int i = 1;
			switch (keys[0]) {
			case "user": owner = context.User; break;
			case "target": owner = context.Target; break;
			case "self": owner = self; break;
			case "world": owner = world; break;
			case "request": owner = null; return Walk(context.Request, keys, 1);
			case "body": owner = null; return Walk(context.Body, keys, 1);
			case "now": owner = null; return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			case "url": owner = null; return Url;
			case "users":
				owner = null;
				string rest = keys.Count > 2 ? "." + string.Join(".", keys.GetRange(2, keys.Count - 2)) : "";
				if (keys.Count == 1 || keys[1] == "*") {
					var all = new JsonObject();
					foreach (var id in users.Keys) all[id] = "@users." + id + rest;
					return all;
				}
				if (keys[1] != null && keys[1].StartsWith("[")) {
					var list = new JsonArray();
					foreach (var id in keys[1].Trim('[', ']').Split(',')) {
						if (users.ContainsKey(id)) list.Add("@users." + id + rest);
					}
					return list;
				}
				int equals = keys[1]?.IndexOf('=') ?? -1;
				if (equals > 0) {
					var list = new JsonArray();
					foreach (var pair in users) {
						if (pair.Value["user"]?[keys[1].Substring(0, equals)]?.ToString() == keys[1].Substring(equals + 1)) list.Add("@users." + pair.Key + rest);
					}
					return list;
				}
				owner = Find(keys[1]);
				i = 2;
				break;
			default: throw new InvalidOperationException("unknown root in @" + path);
			}
			return Walk(owner, keys, i);
		}

		/// <summary>The keys of a path, split at the dots outside braces, with "{path}" replaced by the value there
		/// (a key is null when that value is missing).</summary>
		List<string> Keys(string path, Context context, JsonObject self)
		{
			var keys = new List<string>();
			var key = new StringBuilder();
			int depth = 0;
			foreach (char c in path + ".") {
				if (c == '.' && depth == 0) {
					keys.Add(Substitute(key.ToString(), context, self));
					key.Clear();
					continue;
				}
				if (c == '{') depth++;
				if (c == '}') depth--;
				key.Append(c);
			}
			return keys;
		}

		string Substitute(string key, Context context, JsonObject self)
		{
			int start;
			while (key != null && (start = key.IndexOf('{')) >= 0) {
				int end = key.IndexOf('}', start);
				JsonObject owner;
				var value = Resolve(key.Substring(start + 1, end - start - 1), context, self, out owner);
				key = value == null ? null : key.Substring(0, start) + value.ToString() + key.Substring(end + 1);
			}
			return key;
		}

		/// <summary>A stored string that starts with "@" is a text, not a path: it is kept as "@@...".</summary>
		static JsonNode Escape(JsonNode node)
		{
			if (node is JsonObject obj) {
				foreach (var key in new List<string>(((IDictionary<string, JsonNode>)obj).Keys)) {
					var escaped = Escape(obj[key]);
					if (escaped != obj[key]) obj[key] = escaped;
				}
			} else if (node is JsonArray array) {
				for (int i = 0; i < array.Count; i++) {
					var escaped = Escape(array[i]);
					if (escaped != array[i]) array[i] = escaped;
				}
			} else if (node != null && node.GetValueKind() == JsonValueKind.String && ((string)node).StartsWith("@")) {
				return "@" + (string)node;
			}
			return node;
		}

		/// <summary>A list's element: "2" (from the end when negative) or "field=value".</summary>
		static JsonNode Element(JsonArray array, string key)
		{
			int index;
			if (int.TryParse(key, out index)) {
				if (index < 0) index += array.Count;
				return index >= 0 && index < array.Count ? array[index] : null;
			}
			int equals = key.IndexOf('=');
			if (equals < 0) return null;
			foreach (var item in array) {
				if ((item as JsonObject)?[key.Substring(0, equals)]?.ToString() == key.Substring(equals + 1)) return item;
			}
			return null;
		}

		static JsonNode Walk(JsonNode node, List<string> keys, int start)
		{
			for (int i = start; i < keys.Count && node != null; i++) {
				if (keys[i] == null) return null;
				if (node is JsonObject obj) {
					node = obj[keys[i]];
				} else if (node is JsonArray array) {
					node = Element(array, keys[i]);
				} else {
					return null;
				}
			}
			return node;
		}

		/// <summary>Stores a value at "root.key.key..." (the first of "path|path..." whose keys are all there): an
		/// object is merged into the object that is there; "key+" appends to the list there (a number: adds to the
		/// number there); "key!" replaces it. A key of a list names its element as in a template ("2", "field=value");
		/// the last one replaces that element, else appends the value; "*" merges the object into every element.</summary>
		void Put(string paths, JsonNode value, Context context)
		{
			value = Escape(value);
			List<string> keys = null;
			foreach (var path in paths.Split('|')) {
				keys = Keys(path, context, null);
				if (!keys.Contains(null)) break;
			}
			if (keys.Contains(null)) return;
			JsonNode node;
			switch (keys[0]) {
			case "user": node = context.User; break;
			case "target": node = context.Target; break;
			case "world": node = world; break;
			default: throw new InvalidOperationException("cannot store at " + paths);
			}
			if (node == null) return;
			for (int i = 1; i < keys.Count - 1; i++) {
				JsonNode next = node is JsonArray items ? Element(items, keys[i]) : node[keys[i]];
				if (!(next is JsonObject || next is JsonArray)) {
					if (node is JsonArray) return;	// a list has no such element
					node[keys[i]] = next = new JsonObject();
				}
				node = next;
			}
			string last = keys[keys.Count - 1];
			if (node is JsonArray every && last == "*") {
				foreach (var item in every) Merge(item as JsonObject, value);
			} else if (node is JsonArray elements) {
				var element = Element(elements, last);
				if (element == null) elements.Add(value); else elements[elements.IndexOf(element)] = value;
			} else if (last.EndsWith("+") && value.GetValueKind() == JsonValueKind.Number) {
				last = last.TrimEnd('+');
				node[last] = ((decimal?)node[last] ?? 0) + (decimal)value;
			} else if (last.EndsWith("+")) {
				last = last.TrimEnd('+');
				if (!(node[last] is JsonArray list)) node[last] = list = new JsonArray();
				list.Add(value);
			} else if (last.EndsWith("!")) {
				node[last.TrimEnd('!')] = value;
			} else if (node[last] is JsonObject old && value is JsonObject) {
				Merge(old, value);
			} else {
				node[last] = value;
			}
		}

		static void Merge(JsonObject into, JsonNode value)
		{
			if (into == null || !(value is JsonObject fields)) return;
			foreach (var pair in fields) into[pair.Key] = pair.Value?.DeepClone();
		}
	}
}
