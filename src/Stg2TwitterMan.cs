/*
 * Posts a message to Twitter. RequestPostMesssage opens the web tweet-intent page with the escaped
 * message and reports success immediately, without waiting for the user. Update also drives a
 * frame-by-frame state machine through TwitterPostMan: INIT → LOGIN → POST, parking in WAIT until
 * a callback fires, then SUCCESS or FAIL → END → STAND_BY. It idles in STAND_BY, which no case
 * handles, until m_sns_sequence becomes INIT.
 */
using UnityEngine;


public class Stg2TwitterMan : MonoSingleton< Stg2TwitterMan > {
	public enum eTwitterSequence {
		/// <summary>
		/// −1 keeps STAND_BY apart from the numbered steps, and the switch has no case for it.
		/// </summary>
		STAND_BY = -1,
		INIT = 0,
		LOGIN,
		POST,
		SUCCESS,
		FAIL,
		END,

		/// <summary>
		/// No case handles WAIT; only TwitterPostMan callbacks move the sequence out of it.
		/// </summary>
		WAIT = 100,
		MAX,
	};

	private int m_sns_timeout = 0;
	private int m_sns_select = 0;
	private int m_postmessage_priority = 0;
	private string m_PostMessage;
	private bool m_IsWait = false;
	private bool m_IsResult = false;


	/// <summary>
	/// Stored as int, so the switch cases and the callbacks cast the enum values.
	/// </summary>
	private int m_sns_sequence = (int)eTwitterSequence.STAND_BY;


	public void RequestPostMesssage( string message )
	{
		m_PostMessage = message;

		Application.OpenURL( @"https://twitter.com/intent/tweet?text=" + WWW.EscapeURL( message ) );
		// Both flags are set as soon as the page is opened, whatever the user then does.
		m_IsWait = false;
		m_IsResult = true;
	}

	public bool IsWait()
	{
		return m_IsWait;
	}

	public bool IsResult()
	{
		return m_IsResult;
	}

	void Update () {
		SNS_Twitter_Sequence();
	}


	bool SNS_Twitter_Sequence() {
		bool Complete = false;

		int login_sequence = (int)eTwitterSequence.LOGIN;
		int post_sequence = (int)eTwitterSequence.POST;
		int success_sequence = (int)eTwitterSequence.SUCCESS;
		int fail_sequence = (int)eTwitterSequence.FAIL;
		int end_sequence = (int)eTwitterSequence.END;
		int wait_sequence = (int)eTwitterSequence.WAIT;


		{
			switch( m_sns_sequence )
			{
			case (int)eTwitterSequence.INIT:
				Debug.Log("twitter_sequence: init");
				m_sns_timeout = 0;
				// Initialises only once; an initialised client moves to LOGIN on the next frame.
				if ( TwitterPostMan.instance.IsInit() == false ) {
					TwitterPostMan.instance.RequestInitTwitter( PostMessage.CONSUMER_KEY, PostMessage.CONSUMER_SECRET );
					m_sns_sequence = wait_sequence;
					System.Action func_success = () => {
						m_sns_sequence = login_sequence;
					};

					System.Action func_fail = () => {
						m_sns_sequence = fail_sequence;
					};
					TwitterPostMan.instance.FuncSuccess = func_success;
					TwitterPostMan.instance.FuncFail = func_fail;

				}
				else {
					m_sns_sequence = login_sequence;
				}
				break;
				
			case (int)eTwitterSequence.LOGIN:
				Debug.Log("twitter_sequence: login");
				// Already logged in skips straight to POST; otherwise the login callback decides
				// between POST and FAIL.
				if ( TwitterPostMan.instance.IsLoggedIn() == false ) {
					TwitterPostMan.instance.RequestLogin();
					m_sns_sequence = wait_sequence;
					System.Action func_success = () => {
						m_sns_sequence = post_sequence;
					};

					System.Action func_fail = () => {
						m_sns_sequence = fail_sequence;
					};
					TwitterPostMan.instance.FuncSuccess = func_success;
					TwitterPostMan.instance.FuncFail = func_fail;
				}
				else {
					m_sns_sequence = post_sequence;
				}
				break;
			
			case (int)eTwitterSequence.POST:
				Debug.Log("twitter_sequence: post");

				// Checks login again, because POST fails outright when no session exists.
				if ( TwitterPostMan.instance.IsLoggedIn() ) {
					TwitterPostMan.instance.RequestPostMessage( m_PostMessage );
					m_sns_sequence = wait_sequence;
					System.Action func_success = () => {
						m_sns_sequence = success_sequence;
					};

					System.Action func_fail = () => {
						m_sns_sequence = fail_sequence;
					};
					TwitterPostMan.instance.FuncSuccess = func_success;
					TwitterPostMan.instance.FuncFail = func_fail;

				}
				else {
					m_sns_sequence = fail_sequence;
				}
				break;

			// SUCCESS and FAIL record the outcome; END then clears m_IsWait and returns to
			// STAND_BY.
			case (int)eTwitterSequence.SUCCESS:
				Debug.Log("twitter_sequence: success");
				m_sns_sequence = end_sequence;
				m_IsResult = true;
				break;
				
			case (int)eTwitterSequence.FAIL:
				Debug.Log("twitter_sequence: fail");
				m_sns_sequence = end_sequence;
				m_IsResult = false;
				break;

			case (int)eTwitterSequence.END:
				Debug.Log("twitter_sequence: end");
				m_sns_sequence = (int)eTwitterSequence.STAND_BY;
				m_IsWait = false;
				break;
			}
			
		}
		
		return Complete;
	}
}
