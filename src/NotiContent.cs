/*
 * Runs a scrolling notification ticker. Awake loads per-user read-message ids from PlayerPrefs
 * into a shared JSON object. Start's coroutine sizes the clipping panel and collider, then fetches
 * categories. That reply triggers system and user announcement requests, and the unread total goes
 * to the inbox once both replies arrive. System titles are joined into one label that Update
 * scrolls left; a click maps the touch x to a title, opens it in the promotion web view and marks
 * it read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using GameProtocol.PRX;
using Network;
using System;
using Model.Listener;
using Model.Helper;
using System.Text;
using SimpleJSON;

public class NotiContent : MonoBehaviour
{

	/// <summary>
	/// Separator placed after each message; its length is counted in partitionLength.
	/// </summary>
	private const string TabSpace = "                                        ";

	/// <summary>
	/// Stores a JSON object keyed by user name, each value an array of read ids.
	/// </summary>
	private const string systemReadMessagesKey = "systemReadMessagesKey";

	public UIPanel Clipper;

	public UILabel Content;

	public UISprite SupportBg;

	public UISprite NotiBg;

	public BoxCollider NotiBoxCollider;

	private int totalSize;

	private static readonly Vector3 Speed = new Vector3(60, 0, 0);
	
	private Annoucement[] Arr_AnnoucementSystem;
	
	private bool isDefaultMessage = false;
	
	private StringBuilder buffer = new StringBuilder();
	
	/// <summary>
	/// Alternates message length and separator length, so even indices belong to messages.
	/// </summary>
	private List<int> partitionLength = new List<int>();

	private List<string> contents = new List<string>();
	
	public static string Hotline = string.Empty;

	/// <summary>
	/// Static, so it is loaded once and outlives instances.
	/// </summary>
	private static JSONNode systemReadMessages;

	private static NotiContent Instance;

	private Cate[] Arr_Cate;

	/// <summary>
	/// Unread total: the server's user total plus unread system messages.
	/// </summary>
	private int totalMsgCount;

	private int doneCount;

	/// <summary>
	/// Adds id to the user's array only if absent and decrements the count then; for [a,b] and id c
	/// the loop reaches the last index unmatched and appends. It saves when no instance exists, or
	/// when the count changed.
	/// </summary>
	public static void AddReadSysMessageId(string id)
	{
		int oldCount = (Instance != null ? Instance.totalMsgCount : 0);

		JSONNode current = systemReadMessages[ClientHelper.UserInfo.UNAME];
		if (current == null)
		{
			current = new JSONArray();
			current.Add(new JSONData(id));
			systemReadMessages[ClientHelper.UserInfo.UNAME] = current;

			if (Instance != null)
			{
				Instance.totalMsgCount--;
			}
		}
		else if (current.Count == 0)
		{
			current.Add(new JSONData(id));

			if (Instance != null)
			{
				Instance.totalMsgCount--;
			}
		}
		else
		{
			int i = 0, size = current.Count, lastIndex = size - 1;
			for (; i < size; i++)
			{
				if (current[i].Value.Equals(id))
				{
					break;
				}
				if (i == lastIndex)
				{
					current.Add(new JSONData(id));

					if (Instance != null)
					{
						Instance.totalMsgCount--;
					}
				}
			}
		}

		if (Instance == null)
		{
			PlayerPrefs.SetString(systemReadMessagesKey, systemReadMessages.ToString());
			PlayerPrefs.Save();
		}

		if (Instance != null && oldCount != Instance.totalMsgCount)
		{
			PlayerPrefs.SetString(systemReadMessagesKey, systemReadMessages.ToString());
			PlayerPrefs.Save();

			if (Instance.totalMsgCount < 0)
			{
				Instance.totalMsgCount = 0;
			}

			Instance.CountUnreadMsg();
		}
	}

	
	/// <summary>
	/// Counts announcements whose Id is not stored; read [a] with a, b, c gives 2. A missing user
	/// array is created in memory only.
	/// </summary>
	public static int CountSystemUnreadMessage(Annoucement[] ans)
	{
		JSONNode current = systemReadMessages[ClientHelper.UserInfo.UNAME];
		if (current == null)
		{
			current = new JSONArray ();
			systemReadMessages[ClientHelper.UserInfo.UNAME] = current;
		}

		int result = 0;
		if(current.Count==0)
		{
			result+=ans.Length;
		}
		else
		{
			foreach(Annoucement item in ans)
			{
				
				int i = 0, size = current.Count, lastIndex = size - 1;
				for (; i < size; i++)
				{
					if (current[i].Value.Equals(item.Id))
					{
						break;
					}
					if (i == lastIndex)
					{
						result++;
					}
				}
			}	
		}
		return result;
	}

	public static bool IsReadSystemMessage(Annoucement ans)
	{
		JSONNode current = systemReadMessages[ClientHelper.UserInfo.UNAME];
		if (current == null)
		{
			current = new JSONArray ();
			systemReadMessages[ClientHelper.UserInfo.UNAME] = current;
		}

		int result=0;
		if(current.Count==0)
		{
			return false;
		}
		else
		{
			for(int j=0;j<current.Count;j++)
			{
				if(current[j].Value.Equals(ans.Id))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Needs a live Instance, as do both ReduceUserReadMessageCount overloads.
	/// </summary>
	public static void RefreshNotificationBar()
	{
		Instance.RefreshContent();
	}

	public static void ReduceUserReadMessageCount() 
	{
		Instance.totalMsgCount--;
		if(Instance.totalMsgCount<0)
		{
			Instance.totalMsgCount=0;
		}
		Instance.CountUnreadMsg ();
	}

	public static void ReduceUserReadMessageCount(int num)
	{
		Instance.totalMsgCount-=num;
		
		if(Instance.totalMsgCount<0)
		{
			Instance.totalMsgCount=0;
		}
		Instance.CountUnreadMsg ();
	}

	#region unity function

	void Awake() 
	{
		Instance = this;

		if (systemReadMessages == null)
		{
			// An empty object by default; unparsable text leaves null and is replaced with an
			// empty object.
			string value = PlayerPrefs.GetString(systemReadMessagesKey, "{}");
			systemReadMessages= JSON.Parse(value);
			
			if (systemReadMessages == null)
			{
				systemReadMessages = new JSONClass ();
			}
		}
	}

	void Start () 
	{
		StartCoroutine(PostStart());
	}

	private IEnumerator PostStart()
	{

		NotiBg.gameObject.SetActive(false);

		yield return 0;

		NotiBg.gameObject.SetActive(true);
		
		yield return 0;
		
		// With NotiBg 800 and SupportBg 100 wide this is 600, giving a 588-wide clip centred at x
		// = 400.
		int contentWidth = NotiBg.width - SupportBg.width - 100;
		
		float padding = 6f;
		
		Clipper.SetRect(0, 0, contentWidth - padding * 2, 82.5f);
	
		Clipper.transform.localPosition = new Vector3(SupportBg.width + contentWidth / 2f, 0, 0);

		yield return 0;
	
		Vector3 s = NotiBoxCollider.size;
		NotiBoxCollider.size = new Vector3(NotiBg.width - 115, s.y, s.z);
		// The centre at half the width makes the collider extend right from the pivot.
		NotiBoxCollider.center = new Vector3(NotiBoxCollider.size.x / 2, 0, 0);

		yield return 0;

		totalMsgCount = 0;

		yield return new WaitForSeconds(1f);

		RefreshContent();
	}

	public void RefreshContent()
	{
		SendPRX104 ();
	}


	public void ClearContent()
	{
		partitionLength.Clear();
		contents.Clear();
		buffer.Length = 0;
		totalSize = 0;
		Content.text = string.Empty;
	}

	/// <summary>
	/// Turns the touch x into a fraction of the label width, scales it by totalSize, then subtracts
	/// partitions until zero or below. With messages of 10 and 20 characters, partitions are
	/// [10,40,20,40]; a click at 55 ends on partition 2, message 1, and a click on a separator
	/// picks the message before it.
	/// </summary>
	public void GetMsgIndex()
	{
		
		// The greeting has no announcement behind it.
		if(isDefaultMessage)
		{
			return;
		}

		int result = -1;
		
		float contentWidth = Content.transform.TransformVector((float) Content.width, 0, 0).magnitude;
		
		float x = UICamera.currentCamera.ScreenToWorldPoint(new Vector3(UICamera.currentTouch.pos.x, UICamera.currentTouch.pos.y, 0)).x;
		
		float contentLocalX = Content.transform.position.x;

		if (x < contentLocalX) 
		{
			x = contentLocalX;
		}
		else if (x > contentLocalX + contentWidth) 
		{
			x = contentLocalX + contentWidth;
		}
		
		x -= contentLocalX;


		float resultF = Mathf.Clamp(Mathf.Abs(x / contentWidth), 0, 1);
		int approxCharacter=Mathf.FloorToInt(resultF * totalSize);
		
		SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
		
		for(int i=0,size=partitionLength.Count;i<size;i++)
		{
			if(i%2==0)
			{
				result++;
			}

			approxCharacter-=partitionLength[i];
			if(approxCharacter<=0)
			{
				//result is the index of message clicked
				//0<=result<contents.Count

				if(result<contents.Count)
				{
					// With a non-blank Url the title is opened as a web page; otherwise the text
					// itself is shown. Both drop the first 22 characters of a longer string.
					if(Arr_AnnoucementSystem[result].Url!=null && Arr_AnnoucementSystem[result].Url.Trim().Length>0)
					{
						string url=Arr_AnnoucementSystem[result].Title;
						if(url.Length>22)
						{
							url=url.Substring(22);
						}
						View.PromotionWebViewScript.GetInstance().OpenPromotionWebView_Click(url, Arr_AnnoucementSystem[result].Url);
					}
					else
					{
						string url=contents[result];
						if(url.Length>22)
						{
							url=url.Substring(22);
						}
						View.PromotionWebViewScript.GetInstance().SetDataConten(contents[result]);
						View.PromotionWebViewScript.GetInstance().OpenContent(url);
					}

					AddReadSysMessageId(Arr_AnnoucementSystem[result].Id);
				}
				return;
			}
		}
		
		// Reached only when no partition brought the count to zero; falls back to the first
		// message.
		result = 0;
		
		//result is the index of message clicked
		//0<=result<contents.Count

		if(result<contents.Count)
		{
			if(Arr_AnnoucementSystem[result].Url!=null && Arr_AnnoucementSystem[result].Url.Trim().Length>0)
			{
				string url=Arr_AnnoucementSystem[result].Title;
				if(url.Length>22)
				{
					url=url.Substring(22);
				}
				View.PromotionWebViewScript.GetInstance().OpenPromotionWebView_Click(Arr_AnnoucementSystem[result].Title, Arr_AnnoucementSystem[result].Url);
			}
			else
			{
				string url=contents[result];
				if(url.Length>22)
				{
					url=url.Substring(22);
				}
				View.PromotionWebViewScript.GetInstance().SetDataConten(contents[result]);
				View.PromotionWebViewScript.GetInstance().OpenContent(url);
			}

			AddReadSysMessageId(Arr_AnnoucementSystem[result].Id);
		}
	}
	
	/// <summary>
	/// Opens Hotline when set, otherwise a fixed tel URL.
	/// </summary>
	public void CallOtt()
	{
		SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
		if (Hotline.Length>0)
		{
			Application.OpenURL(Hotline);
		}
		else
		{
			
			Application.OpenURL("tel://+12025550123");
		}
	}
	
	
	/// <summary>
	/// Records both lengths so partitionLength stays twice the size of contents.
	/// </summary>
	public void AddContent(string content)
	{
		buffer.Append(content);
		partitionLength.Add(content.Length);
		contents.Add(content);
		buffer.Append(TabSpace);
		partitionLength.Add(TabSpace.Length);
		totalSize += content.Length + TabSpace.Length;
	}
	
	public void DumpContent()
	{
		if (buffer.Length > TabSpace.Length)
		{
			// Removes the trailing separator; totalSize still includes it.
			buffer.Length = buffer.Length - TabSpace.Length;
		}
		
		Content.text = buffer.ToString().Trim();
		Content.transform.localPosition = new Vector3(-Clipper.width / 2 + 10, 0, 0);
	}

    void Update()
	{
		// Scrolls left at Speed; once the right end passes the clip's left edge, the label
		// restarts at the right edge.
		Content.transform.localPosition -= Speed * Time.deltaTime;
		
		Transform thisTransform = Content.transform;
		if (thisTransform.localPosition.x + Content.width < -Clipper.width / 2)
		{
			Content.transform.localPosition = new Vector3(Clipper.width / 2, 0, 0);
		}
	}

	void OnDestroy()
	{

		// With Instance null, AddReadSysMessageId takes its saving path without count updates.
		Instance = null;

		PlayerPrefs.Save();
	}

	#endregion

	private void SendPRX104()
	{
		// The listener's hash code is sent as SenderId so the reply reaches this handler.
		DataListener DataListener = new DataListener(PRX_104HandlerResponse); 
		PRX_ANNSCATE_Request request = new PRX_ANNSCATE_Request
		{
			Path = LinkFixHelper.linkPRX104,
			SenderId = DataListener.GetHashCode()
		};
		NetworkConnector.SendOperation(request, DataListener);	
	}
	
	private void PRX_104HandlerResponse(string coderun, Dictionary<byte, object> data)
	{
		
		PRX_ANNSCATE_Response response = new PRX_ANNSCATE_Response(data);
		
		// Category 0 is used for system messages and 1 for user messages, so at least two are
		// expected.
		Arr_Cate = response.Cates;
		totalMsgCount = 0;
		doneCount = 0;
		// Counters are reset first because the two replies may arrive in either order.
		SendPRX_106(true);
		SendPRX_106(false);

	}
	//0 he thong
	//1 user
	
	private void SendPRX_106(bool sysMessage)
	{
		
		DataListener DataListener=null;
		PRX_ANNSINCATE_Request request =null;
		
		if(sysMessage)
		{
			DataListener = new DataListener(PRX_106_SystemsHandlerResponse);
			// Asks for the first 20 announcements with no user name.
			request = new PRX_ANNSINCATE_Request
			{
				SenderId=DataListener.GetHashCode(),
				
				Path = LinkFixHelper.linkPRX106,
				Function="get_list_announce",
				Username=string.Empty,
				Start=0,
				Number=20,
				CId=Arr_Cate[0].CateId
				
			};
			if(request==null)
			{
				return;
			}
			

			NetworkConnector.SendOperation(request, DataListener);
		}
		else
		{
			DataListener = new DataListener(PRX_106_UserHandlerResponse);
			request = new PRX_ANNSINCATE_Request
			{
				SenderId=DataListener.GetHashCode(),
				
				Path = LinkFixHelper.linkPRX106,
				Function="get_list_announce",
				Username=ClientHelper.UserInfo.UNAME,
				Start=0,
				Number=20,
				CId=Arr_Cate[1].CateId
				
			};
			if(request==null)
			{
				return;
			}
			

			NetworkConnector.SendOperation(request, DataListener);
		}
	}
	
	

	private void PRX_106_UserHandlerResponse(string coderun, Dictionary<byte, object> data)
	{
		PRX_ANNSINCATE_Response response = new PRX_ANNSINCATE_Response(data);

		doneCount++;
		totalMsgCount+=response.Total;
		// Only the second reply to arrive publishes the count.
		if(doneCount==2)
		{
			CountUnreadMsg();
		}
	}

	private void PRX_106_SystemsHandlerResponse(string coderun, Dictionary<byte, object> data)
	{	
		PRX_ANNSINCATE_Response response = new PRX_ANNSINCATE_Response(data);

		Arr_AnnoucementSystem = response.Anns;

		Dictionary<string,object> talbe = new Dictionary<string,object>();
		
		// The ticker rebuild runs on a helper coroutine one frame later.
		MonoBehaviourHelper.Instance.ExecuteIEnumerator(updateNotiBar());

		totalMsgCount+=CountSystemUnreadMessage(response.Anns);
		doneCount++;
		if(doneCount==2)
		{
			CountUnreadMsg();
		}
	}

	private void CountUnreadMsg()
	{
		int total=this.totalMsgCount;

		IEnumerator eu=View.InboxViewScript.Instance.IEReceiveNumhot(total, null);
		MonoBehaviourHelper.Instance.ExecuteIEnumerator (eu);
	}

	/// <summary>
	/// An empty list shows the greeting and sets isDefaultMessage, which disables click handling.
	/// </summary>
	private IEnumerator updateNotiBar()
	{
		yield return 0;

		ClearContent();

		if (Arr_AnnoucementSystem.Length > 0)
		{
			foreach (Annoucement ans in Arr_AnnoucementSystem)
			{
				AddContent(ans.Title);
			}
			
			isDefaultMessage = false;
		}
		else
		{
			AddContent(LangHelper.GetText("greeting"));
			
			isDefaultMessage = true;
		}
		DumpContent();
	}

}
