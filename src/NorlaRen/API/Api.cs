/*
 * Singleton client for a game-session web service that handles sign-up, sign-in, contest lookup by
 * user ID and score upload, and also switches scenes. Each network call builds a WWWForm carrying
 * Settings.APP_TOKEN and starts a coroutine on the caller's MonoBehaviour. That coroutine waits
 * for the WWW and reports through an Action<String, String> whose first argument is error text and
 * whose second is an info message. Session state lives in PlayerPrefs, so it survives restarts:
 * user ID and name, current contest ID, title, description and best score, a connection flag and a
 * new-contest flag. GetConnection only reads the flag that CheckConnection stores, and
 * CheckConnection runs in InitControl, RegisterUser and LoginUser, so the calls gated by that flag
 * depend on one of those having run first.
 */
using NorlaRen.API;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

namespace NorlaRen.API
{
	public class Api
	{
		/// <summary>
		/// Base site that CheckConnection uses only as a reachability probe; the endpoint constants
		/// below receive the signup, signin, lookup and submit form posts.
		/// </summary>
		private const String SERVER_SITE = "http://www.gameportal.example";
		private const String SERVER_SIGNUP = "http://services.gameportal.example:4000/api/game_session/signup";
		private const String SERVER_SIGNIN = "http://services.gameportal.example:4000/api/game_session/signin";
		private const String SERVER_LOGIN_BY_ID = "http://services.gameportal.example:4000/api/game_session/find_user_by_id";
		private const String SERVER_SCORE_UPLOAD = "http://services.gameportal.example:4000/api/game_session/submit";

		/// <summary>
		/// Scene names loaded by the Show methods; the main and game scene names come from Settings
		/// instead.
		/// </summary>
		private const string LOGIN_SCENE = "NorlaRenLogin";
		private const string REGISTER_SCENE = "NorlaRenRegister";
		private const string LOADER_SCENE = "NorlaRenLoader";

        /// <summary>
        /// PlayerPrefs keys for the persisted session state; ResetUserInfo deletes each of them,
        /// and LogoutUser wipes all PlayerPrefs.
        /// </summary>
        private const String FUNNY_USER_ID = "funny_user_id";
        private const String FUNNY_USER_NAME = "funny_user_name";
        private const String FUNNY_CURRENT_CONTEST_MAX_SCORE = "funny_current_contest_max_score";
        private const String FUNNY_CURRENT_CONTEST_ID = "funny_current_contest_id";
        private const String FUNNY_CURRENT_CONTEST_TITLE = "funny_current_contest_title";
        private const String FUNNY_CURRENT_CONTEST_DESCRIPTION = "funny_current_contest_description";
        /// <summary>
        /// Holds 1 after a successful reachability probe and 0 after a failed one; a missing key
        /// reads as 0, so GetConnection reports false until a probe has succeeded.
        /// </summary>
        private const String FUNNY_IS_CONNECTION = "funny_is_connection";
        /// <summary>
        /// Set to 1 when RetrieveContestInfoRequest switches to a contest different from the stored
        /// one, and to 0 on its other successful outcomes.
        /// </summary>
        private const String FUNNY_IS_NEW_CONTEST = "funny_is_new_contest";

        /// <summary>
        /// Times one game session: StartGameSession replaces and starts it, and UploadScore stops
        /// it and sends the elapsed milliseconds. The initial instance is never started, so an
        /// upload before any session start is rejected as an invalid session.
        /// </summary>
        private Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Private, so instances come only through Instance.
        /// </summary>
        private Api() {}

        private static Api instance = null;
        /// <summary>
        /// Read once when the type initializes and sent as the lang field on signup; a later system
        /// language change is not picked up.
        /// </summary>
        private static String LANGUAGE = Application.systemLanguage.ToString();

        /// <summary>
        /// Creates the shared instance on first access and returns that same object on every later
        /// access.
        /// </summary>
        public static Api Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Api();
                }
                return instance;
            }
        }
        
        /// <summary>
        /// Decides the play mode. A logged-in user triggers a live reachability probe followed by
        /// an asynchronous contest lookup whose coroutine runs on owner, so the callback fires in a
        /// later frame. The other branches call the callback before returning.
        /// </summary>
        public void InitControl(MonoBehaviour owner, Action<String, String> callback)
        {
            Debug.Log("[Api.cs] InitControl: Start procedure");

            if (IsUserLoggedIn())
            {
                String funny_user_id = GetUserID();

                Debug.Log("[Api.cs] InitControl: User is logged in");

                // CheckConnection blocks this call until the probe answers or fails, and it also
                // refreshes the stored connection flag that later calls read.
                if (CheckConnection())
                {
                    Debug.Log("[Api.cs] InitControl: Is connection");

                    RetrieveContestInfo(owner, funny_user_id, callback);
                }
                else
                {
                    callback("Connection Error", null);
                }
            }
            else
            {
                Debug.Log("[Api.cs] InitControl: User is not logged in");

                // Reported as an info message rather than an error, because the first argument is
                // null.
                callback(null, "You can play only in FreePlay mode");
            }

            Debug.Log("[Api.cs] InitControl: Exit procedure");
        }

        /// <summary>
        /// Keeps the current contest's best score by writing only when score is strictly higher
        /// than the stored value. For example, with 120 stored, a score of 150 saves 150, while 90
        /// or 120 leaves it unchanged. Save flushes to disk at once.
        /// </summary>
        public void ContestSetMaxScore(int score)
		{
			if(score > ContestGetMaxScore()) 
			{
				try 
				{
					PlayerPrefs.SetInt (FUNNY_CURRENT_CONTEST_MAX_SCORE, score);
					PlayerPrefs.Save ();
				} 
				catch (PlayerPrefsException exception) 
				{
					Debug.Log ("Error setting max score for contest: " + exception);
                }
            }
        }

		/// <summary>
		/// Does nothing unless the stored connection flag is 1, so sessions played while the flag
		/// is 0 are never timed.
		/// </summary>
		public void StartGameSession()
		{
			if (GetConnection ()) {
				Debug.Log ("[Api.cs] StartGameSession: Enter procedure");
				// A fresh instance discards time left over from an earlier session that was never
				// uploaded.
				stopwatch = new Stopwatch ();
				stopwatch.Start ();
				Debug.Log ("[Api.cs] StartGameSession: Exit procedure");
			}
        }

        /// <summary>
        /// Checks run in order, first the connection flag and then a running stopwatch, and each
        /// failure is reported through callback at once. On success the form is sent and the local
        /// best score is updated before the server replies. UploadScoreRequest then handles the
        /// reply on owner.
        /// </summary>
        public void UploadScore(MonoBehaviour owner, int score, Action<String, String> callback)
		{
			Debug.Log ("[Api.cs] UploadScore: Enter procedure");

			if(GetConnection())
			{
				if(stopwatch.IsRunning) 
				{
					// Because the stopwatch stops here, a second upload for the same session fails
					// with Invalid game session until StartGameSession runs again.
					stopwatch.Stop ();
					// Milliseconds as text; for example, a 95.4 second game sends 95400.
					String elapsed_time = stopwatch.ElapsedMilliseconds.ToString();
					String funny_user_id = GetUserID ();

					WWWForm form = new WWWForm();

					form.AddField("user_id", funny_user_id); 
					form.AddField("score", score);
					form.AddField("elapsed", elapsed_time);
					form.AddField("app_token", Settings.APP_TOKEN);

					// Constructing the WWW starts the POST immediately; the coroutine only waits
					// for it to finish.
					WWW upload = new WWW(SERVER_SCORE_UPLOAD, form);

					// Updated locally whether or not the server later accepts the score.
					ContestSetMaxScore (score);

					owner.StartCoroutine(UploadScoreRequest(upload, callback));
				}
				else
				{
					callback("Invalid game session", null);
				}
			}
			else
			{
				callback ("Connection Error", null);
			}

			Debug.Log ("[Api.cs] UploadScore: Exit procedure");
        }

        /// <summary>
        /// Posts the user ID to the lookup endpoint and lets RetrieveContestInfoRequest, running on
        /// owner, update the stored name and contest state. This is gated by the stored connection
        /// flag, not by a fresh probe; InitControl calls it right after probing.
        /// </summary>
        public void RetrieveContestInfo(MonoBehaviour owner, String id, Action<String, String> callback)
		{
			if(GetConnection())
			{
				WWWForm form = new WWWForm();

				form.AddField("id", id); 
				form.AddField("app_token", Settings.APP_TOKEN);

				WWW userLoginById = new WWW(SERVER_LOGIN_BY_ID, form);

				Debug.Log ("[Api.cs] RetrieveContestInfo");

				owner.StartCoroutine(RetrieveContestInfoRequest (userLoginById, callback));
			}
			else
			{
				callback ("Connection Error", null);
			}
        }

        /// <summary>
        /// Runs a blocking reachability probe first, then posts email, password, app token and
        /// system language. RegisterUserRequest stores the new user ID and loads the loader scene.
        /// </summary>
        public void RegisterUser(MonoBehaviour owner, String email, String password, Action<String, String> callback)
		{
			if (CheckConnection ()) {
				WWWForm form = new WWWForm ();

				form.AddField ("email", email);
				form.AddField ("password", password);
				form.AddField ("app_token", Settings.APP_TOKEN);
				form.AddField ("lang", LANGUAGE);

				WWW userRegister = new WWW (SERVER_SIGNUP, form);

				owner.StartCoroutine (RegisterUserRequest (userRegister, callback));
			} else {
				callback ("Connection Error", null);
			}
        }
        
        /// <summary>
        /// Same flow as RegisterUser against the signin endpoint, except that the password goes in
        /// the psw field and no language is sent. LoginUserRequest stores the ID and alias on
        /// success.
        /// </summary>
        public void LoginUser(MonoBehaviour owner, String email, String password, Action<String, String> callback)
		{
			if (CheckConnection()) {
				WWWForm form = new WWWForm ();

				form.AddField ("email", email);
				form.AddField ("psw", password);
				form.AddField ("app_token", Settings.APP_TOKEN);

				WWW userLoginByEmail = new WWW (SERVER_SIGNIN, form);

				owner.StartCoroutine (LoginUserRequest (userLoginByEmail, callback));
			} else {
				callback ("Connection Error", null);
			}
        }

        /// <summary>
        /// DeleteAll erases every PlayerPrefs key of the application, not just this class's, so
        /// IsUserLoggedIn is false once the loader scene loads.
        /// </summary>
        public void LogoutUser()
		{			
			PlayerPrefs.DeleteAll ();
			ShowLoaderScene ();
		}

		/// <summary>
		/// PlayerPrefs.GetInt returns 0 for a missing key, so Settings.MIN_SCORE is returned only
		/// when the read throws.
		/// </summary>
		public int ContestGetMaxScore()
		{		
			int max_score = Settings.MIN_SCORE;

			try {
				max_score = PlayerPrefs.GetInt (FUNNY_CURRENT_CONTEST_MAX_SCORE);
			} catch (PlayerPrefsException exception) {
				Debug.Log ("Error getting max score for contest: " + exception);
			}

			return max_score;
		}

		/// <summary>
		/// Returns an empty string when no name has been stored.
		/// </summary>
		public String UserGetName()
		{
			String user_name = String.Empty;

			try {
				user_name = PlayerPrefs.GetString(FUNNY_USER_NAME);
			} catch (PlayerPrefsException exception) {
				Debug.Log ("[Api.cs] UserGetName: Exception -> " + exception);
			}

			return user_name;
		}

		/// <summary>
		/// Reads the cached result of the last CheckConnection and is true only for a stored 1; no
		/// probe happens here, so the value reflects the last check.
		/// </summary>
		public Boolean GetConnection()
		{
			Boolean isSuccess = false;

			try {
                int isConnection = PlayerPrefs.GetInt (FUNNY_IS_CONNECTION);

				if(isConnection == 1) 
				{
					isSuccess = true;
				}
			} catch (PlayerPrefsException exception) {
				Debug.Log ("Error getting connection information: " + exception);
            }

            return isSuccess;
        }

        /// <summary>
        /// Returns an empty string when no user is stored, which IsUserLoggedIn treats as logged
        /// out.
        /// </summary>
        private String GetUserID()
		{
			String user_id = String.Empty;

			try {
				user_id = PlayerPrefs.GetString (FUNNY_USER_ID);
			} catch (PlayerPrefsException exception) {
				Debug.Log ("Player Prefs Exception: " + exception);
			}

			return user_id;
		}

		/// <summary>
		/// Falls back to FreePlay Mode when the stored title is missing or empty, as it is after
		/// ResetContestInfo.
		/// </summary>
		public String ContestGetTitle()
		{
			String contest_title = "FreePlay Mode";

			try {
				String stored_title = PlayerPrefs.GetString (FUNNY_CURRENT_CONTEST_TITLE);
				contest_title = String.IsNullOrEmpty (stored_title) ? contest_title : stored_title;
			} catch (PlayerPrefsException exception) {
				Debug.Log ("Player Prefs Exception: " + exception);
			}

			return contest_title;
		}

		/// <summary>
		/// Returns an empty string when no description is stored.
		/// </summary>
		private String GetCurrentContestDescription()
		{
			String funny_current_contest_description = String.Empty;
            
			try {
				funny_current_contest_description = PlayerPrefs.GetString (FUNNY_CURRENT_CONTEST_DESCRIPTION);
			} catch (PlayerPrefsException exception) {
				Debug.Log ("Player Prefs Exception: " + exception);
            }

            return funny_current_contest_description;
        }

        /// <summary>
        /// Logged in means a non-empty stored user ID; the stored name is not checked.
        /// </summary>
        public Boolean IsUserLoggedIn()
		{
			Boolean isUserLoggedIn = false;

			try {
				String user_id = PlayerPrefs.GetString (FUNNY_USER_ID);

				if(!String.IsNullOrEmpty(user_id))
				{
                    isUserLoggedIn = true;
				}
			} catch (PlayerPrefsException exception) {
				Debug.Log ("Player Prefs Exception: " + exception);
            }

            return isUserLoggedIn;
        }

        /// <summary>
        /// True only while the new-contest flag is 1, that is, after the last lookup switched to a
        /// different contest.
        /// </summary>
        public Boolean IsNewContest()
		{
			Boolean isNewContest = false;

			try {
				if(GetNewContest () == 1)
				{
					isNewContest = true;
				}
			} catch (PlayerPrefsException exception) {
                Debug.Log (exception);
            }

            return isNewContest;
        }

        /// <summary>
        /// Starts true; only a stored non-empty contest ID turns it false.
        /// </summary>
        public Boolean IsFreePlayMode()
		{
			Boolean isFreePlayMode = true;

			try {
				String currentContestId = GetCurrentContestId ();

				if(!String.IsNullOrEmpty(currentContestId)) {
					isFreePlayMode = false;
				}

			} catch(PlayerPrefsException exception) {
                Debug.Log (exception);
            }

            return isFreePlayMode;
        }

        /// <summary>
        /// Synchronous GET of the site URL on the calling thread. The outcome is stored through
        /// SetConnection, and that stored value is what GetConnection reads later.
        /// </summary>
        private Boolean CheckConnection()
        {
            Debug.Log("[Api.cs] CheckConnection: Enter procedure");

            Boolean result = false;

			HttpWebRequest request = (HttpWebRequest)WebRequest.Create (SERVER_SITE);

            try
            {
                Debug.Log("[Api.cs] CheckConnection: Start request");

                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    Debug.Log("[Api.cs] CheckConnection: Request started");

                    // Codes from 200 up to 298 count as reachable, for example 200 or 204; any
                    // other code that reaches here stores 0.
                    bool isSuccess = (int)response.StatusCode < 299 && (int)response.StatusCode >= 200;

                    if (isSuccess)
                    {
                        Debug.Log("[Api.cs] CheckConnection: Valid internet connection");

                        SetConnection(1);

						result = true;
					} else {
                        Debug.Log("[Api.cs] CheckConnection: No internet connection");
                        SetConnection(0);

                        result = false;
					}
				}
			} catch (Exception exception) {
				// Any exception from creating or reading the response stores 0 and returns false.
				Debug.Log ("[Api.cs] CheckConnection: Exception -> " + exception);
                SetConnection(0);

                return result;
            }

            Debug.Log("[Api.cs] CheckConnection: Exit procedure");

            return result;
        }

        /// <summary>
        /// The loader scene is where successful login and registration go and where LogoutUser
        /// lands.
        /// </summary>
        public void ShowLoaderScene()
		{
			SceneManager.LoadScene (LOADER_SCENE);
		}

		public void ShowMainScene()
		{
			SceneManager.LoadScene (Settings.MAIN_SCENE);
		}

		public void ShowGameScene()
		{
			SceneManager.LoadScene (Settings.GAME_SCENE);
		}

		public void ShowLoginScene()
		{
			SceneManager.LoadScene (LOGIN_SCENE);
		}

		public void ShowRegisterScene()
		{
			SceneManager.LoadScene (REGISTER_SCENE);
		}

        /// <summary>
        /// Handles the lookup reply. A transport error, null text, or any body containing the word
        /// error resets contest info and reports FreePlay as an info message. Otherwise it stores
        /// the alias, compares the stored contest ID with the server's, and either starts a new
        /// contest, drops to FreePlay, or keeps the current mode.
        /// </summary>
        private IEnumerator RetrieveContestInfoRequest (WWW result, Action<String, String> callback)
		{
			Debug.Log ("[Api.cs] RetrieveContestInfoRequest: Enter procedure");

			// Yielding a WWW suspends the coroutine until the request finishes.
			yield return result;

            if (result.text != null && String.IsNullOrEmpty(result.error))
            {
                Debug.Log("[Api.cs] RetrieveContestInfoRequest: No retrieving errors");

                // A plain substring test on the raw body, not a check of the parsed error field.
                if (!result.text.Contains ("error"))
                {
                    // JsonUtility maps JSON keys onto ResponseModel fields by name; keys that are
                    // absent leave the fields at their defaults.
                    ResponseModel response = JsonUtility.FromJson<ResponseModel>(result.text);

                    // Read before any write, so the comparison below sees the contest stored by
                    // the previous lookup.
                    String current_contest_id = GetCurrentContestId();

                    SetUserName(response.alias);

                    // Example: stored empty and server c1 stores c1 and flags a new contest, and
                    // stored c1 with server c2 does the same. Stored c1 with an empty or null
                    // server ID resets to FreePlay, and equal IDs keep the current mode.
                    if (!current_contest_id.Equals(response.current_contest._id))
                    {
                        Debug.Log("[Api.cs] RetrieveContestInfoRequest: Different contests");

                        if (!String.IsNullOrEmpty(response.current_contest._id))
                        {
                            Debug.Log("[Api.cs] RetrieveContestInfoRequest: Contest exist");

                            // SetContestInfo also resets the stored best score to
                            // Settings.MIN_SCORE, so a new contest starts from that minimum.
                            if (SetContestInfo(response.current_contest._id, response.current_contest.title, response.current_contest.description))
                            {
                                SetNewContest(1);
                                callback(null, "Hi " + UserGetName() + "! You are playing in Contest Mode!");
                            }
                            else
                            {
                                callback("Error setting new contest info.", null);
                            }
                        }
                        else
                        {
                            // Clearing ID, title and description makes IsFreePlayMode true and
                            // makes ContestGetTitle fall back to FreePlay Mode.
                            SetNewContest(0);
                            ResetContestInfo();
                            callback(null, "You are playing in FreePlay Mode!");
                        }
                    }
                    else
                    {
                        // Same contest as before, so the new-contest flag returns to 0 and the
                        // stored best score is kept.
                        SetNewContest(0);

                        // Equal IDs that are both empty mean the user was in FreePlay and stays
                        // there.
                        if (!String.IsNullOrEmpty(current_contest_id))
                        {
                            callback(null, "Hi " + UserGetName() + "! You are playing in Contest Mode!");
                        }
                        else
                        {
                            callback(null, "Hi " + UserGetName() + "! You are playing in FreePlay Mode!");
                        }
                    }
				}
				else
				{
					// A failed lookup also wipes the stored contest, so play falls back to
					// FreePlay and the best score resets.
					ResetContestInfo ();
					callback(null, "Error retrieving contest info. You can play only in FreePlay mode");
				}
			} 
			else
			{
				// A transport failure takes the same FreePlay fallback as an error body.
				ResetContestInfo ();
				callback(null, "Error retrieving contest info. You can play only in FreePlay mode");
			}

			Debug.Log ("[Api.cs] RetrieveContestInfoRequest: Exit procedure");
        }

        /// <summary>
        /// On success it stores the ID and alias and loads the loader scene without calling
        /// callback. The callback runs only on failure: a bad request, a body containing error, or
        /// an exception while parsing or storing.
        /// </summary>
        private IEnumerator LoginUserRequest(WWW result, Action<String, String> callback)
		{
			Debug.Log ("[Api.cs] LoginUserRequest: Enter procedure");

			yield return result;

			if (result.text != null && String.IsNullOrEmpty(result.error)) {

				if(!result.text.Contains("error")) {

					try
					{
						ResponseModel response = JsonUtility.FromJson<ResponseModel>(result.text);

						// Storing a non-empty ID makes IsUserLoggedIn true for the next
						// InitControl.
						SetUserID(response._id);
						SetUserName(response.alias);

						ShowLoaderScene();

						Debug.Log ("[Api.cs] LoginUserRequest: ShowLoaderScene");
					}
					catch (Exception exception) 
					{
						Debug.Log (exception);
						callback("Error Login Request", null);
					}
				} else {
					// Any reply containing error, even when the request itself succeeded, is
					// reported as bad credentials.
					callback("Error invalid username/password", null);
				}
			} else {
				callback("Error Login Request", null);
				Debug.Log ("[Api.cs] LoginUserRequest: Error Login Request -> " + result.text);
			}

			Debug.Log ("[Api.cs] LoginUserRequest: Exit procedure");
        }

        /// <summary>
        /// On success it stores only the new user ID, calls callback with two nulls and then loads
        /// the loader scene; the alias is stored later by the contest lookup.
        /// </summary>
        private IEnumerator RegisterUserRequest(WWW result, Action<String, String> callback)
		{
			Debug.Log ("[Api.cs] RegisterRequest: Enter procedure");

			yield return result;

			if (result.text != null && String.IsNullOrEmpty(result.error)) {

				if (!result.text.Contains ("error"))
				{
					ResponseModel response = JsonUtility.FromJson<ResponseModel>(result.text);

					SetUserID(response._id);

					// Both arguments null signals success with no message to show.
					callback(null, null);

					ShowLoaderScene ();

					Debug.Log ("[Api.cs] RegisterRequest: ShowLoaderScene");
				} 
				else 
				{
					callback("Error Register Request", null);
					Debug.Log ("[Api.cs] RegisterRequest: Error Register Request: " + result.text);
				}
			} else {
				callback("Error Register Request", null);
			}

			Debug.Log ("[Api.cs] RegisterRequest: Exit procedure");
        }

        /// <summary>
        /// Passes the raw reply body as the error text when it contains error, and otherwise
        /// reports Score uploaded; transport failures get a fixed message.
        /// </summary>
        private IEnumerator UploadScoreRequest(WWW result, Action<String, String> callback)
		{
			Debug.Log ("[Api.cs] UploadScoreRequest: Enter procedure");

			yield return result;

			if (result.text != null && String.IsNullOrEmpty(result.error)) {

				if (result.text.Contains ("error")) {
					callback(result.text, null);
					Debug.Log ("[Api.cs] UploadScoreRequest: Error -> " + result.text);
				} else {
					callback(null, "Score uploaded");
					Debug.Log ("[Api.cs] UploadScoreRequest: Retrieved data -> " + result.text);
				}
			} else {
				callback("Error uploading score", null);
			}

			Debug.Log ("[Api.cs] UploadScoreRequest: Exit procedure");
        }

        /// <summary>
        /// Returns an empty string when no contest is stored, which RetrieveContestInfoRequest
        /// relies on when it calls Equals on the result.
        /// </summary>
        private String GetCurrentContestId()
		{
			String funny_current_contest_id = String.Empty;
            
			try {
				funny_current_contest_id = PlayerPrefs.GetString(FUNNY_CURRENT_CONTEST_ID);
			} catch (PlayerPrefsException exception) {
				Debug.Log ("Player Prefs Exception: " + exception);
            }

            return funny_current_contest_id;
        }

        /// <summary>
        /// A missing key reads as 0, so IsNewContest stays false until a lookup sets the flag.
        /// </summary>
        private int GetNewContest()
		{
			int funny_is_new_contest = 0;
            
			try {
				funny_is_new_contest = PlayerPrefs.GetInt(FUNNY_IS_NEW_CONTEST);
			} catch (PlayerPrefsException exception) {
				Debug.Log ("Player Prefs Exception: " + exception);
            }

            return funny_is_new_contest;
        }

		private void SetNewContest(int value)
		{
			try 
			{
				PlayerPrefs.SetInt (FUNNY_IS_NEW_CONTEST, value);
				PlayerPrefs.Save ();
			} catch (PlayerPrefsException exception) {
				Debug.Log ("Error setting new contest info: " + exception);
            }
        }

        /// <summary>
        /// Called only by CheckConnection, with 1 for reachable and 0 for not reachable.
        /// </summary>
        private void SetConnection(int value)
        {
            try
            {
                PlayerPrefs.SetInt(FUNNY_IS_CONNECTION, value);
                PlayerPrefs.Save();
            }
            catch (PlayerPrefsException exception)
            {
                Debug.Log("Error setting max score for contest: " + exception);
            }
        }

		/// <summary>
		/// Saved immediately, so a login persists even if the app quits right after.
		/// </summary>
		private void SetUserID(String id)
		{
			try 
			{
				PlayerPrefs.SetString (FUNNY_USER_ID, id);
				PlayerPrefs.Save ();
			} catch (PlayerPrefsException exception) {
				Debug.Log ("Player Prefs Exception: " + exception);
            }
        }

        /// <summary>
        /// Called with the alias from both login replies and contest lookup replies.
        /// </summary>
        private void SetUserName(String name)
		{
			try 
			{
				PlayerPrefs.SetString (FUNNY_USER_NAME, name);
				PlayerPrefs.Save ();
			} catch (PlayerPrefsException exception) {
				Debug.Log ("Player Prefs Exception: " + exception);
            }
        }

        /// <summary>
        /// Writes all three contest fields, resets the best score and flushes. Returns false if any
        /// PlayerPrefs call throws, leaving any writes made before the failure.
        /// </summary>
        private Boolean SetContestInfo(String contest_id, String contest_title, String contest_description)
		{
			Boolean isSuccess = false;

			try 
			{
				PlayerPrefs.SetString (FUNNY_CURRENT_CONTEST_ID, contest_id);
				PlayerPrefs.SetString (FUNNY_CURRENT_CONTEST_TITLE, contest_title);
				PlayerPrefs.SetString (FUNNY_CURRENT_CONTEST_DESCRIPTION, contest_description);
				PlayerPrefs.SetInt (FUNNY_CURRENT_CONTEST_MAX_SCORE, Settings.MIN_SCORE);
				PlayerPrefs.Save ();
				isSuccess = true;
			} catch (PlayerPrefsException exception) {
				Debug.Log ("Set Contest Information Exception: " + exception);
			}

			return isSuccess;
		}

		/// <summary>
		/// Empties the contest fields rather than deleting them, so readers see empty strings and
		/// FreePlay, and sets the best score back to Settings.MIN_SCORE.
		/// </summary>
		private void ResetContestInfo()
		{
			try 
			{
				PlayerPrefs.SetString (FUNNY_CURRENT_CONTEST_ID, String.Empty);
				PlayerPrefs.SetString (FUNNY_CURRENT_CONTEST_TITLE, String.Empty);
				PlayerPrefs.SetString (FUNNY_CURRENT_CONTEST_DESCRIPTION, String.Empty);
				PlayerPrefs.SetInt (FUNNY_CURRENT_CONTEST_MAX_SCORE, Settings.MIN_SCORE);
				PlayerPrefs.Save ();
			} catch (PlayerPrefsException exception) {
				Debug.Log ("Reset Contest Information Exception: " + exception);
			}
		}

		/// <summary>
		/// Deletes every key this class stores, then ResetContestInfo writes the contest keys back
		/// as empty values with the minimum score.
		/// </summary>
		private void ResetUserInfo()
		{
			try 
			{
				PlayerPrefs.DeleteKey (FUNNY_CURRENT_CONTEST_ID);
				PlayerPrefs.DeleteKey (FUNNY_CURRENT_CONTEST_DESCRIPTION);
				PlayerPrefs.DeleteKey (FUNNY_CURRENT_CONTEST_TITLE);
				PlayerPrefs.DeleteKey (FUNNY_CURRENT_CONTEST_MAX_SCORE);
				PlayerPrefs.DeleteKey (FUNNY_USER_ID);
				PlayerPrefs.DeleteKey (FUNNY_USER_NAME);
                PlayerPrefs.DeleteKey (FUNNY_IS_CONNECTION);
                PlayerPrefs.DeleteKey(FUNNY_IS_NEW_CONTEST);
				PlayerPrefs.Save ();
                ResetContestInfo();
            } catch (PlayerPrefsException exception) {
				Debug.Log ("Reset User Informations Exception: " + exception);
            }
        }
    }
}
