/*
 * Runs a leaderboard panel with two tabs: FIRST shows one overall list, and SECOND shows a list
 * for each game, where the user steps through games in a loop. Loading starts with a PRX101
 * request for the top categories. Their game names, URLs and titles are copied into parallel
 * arrays indexed by currentGameIndex, and then the FIRST tab opens and its list is requested.
 * Player lists come from PRX_TOPINCATE requests to a category path and are cached in CachedTops by
 * game name, with the overall list stored under AllGameTopName. isOpenning makes responses that
 * arrive after Close be dropped.
 */
using Controller;
using GameProtocol.PRX;
using Model.Interface;
using Model.Listener;
using Network;
using System;
using System.Collections.Generic;
using UnityEngine;
using EventHandler = Controller.EventHandler;

public class PanelTopController : UIController
{
	/// <summary>
	/// States start at 1, so the default 0 of curState differs from both and the first ChangeState
	/// always calls EnterState.
	/// </summary>
	public enum LobbyTopState
	{
		FIRST = 1,
		SECOND,
	}

	private LobbyTopState curState;
	private TopCate[] TopCates;
	private string[] CachedGamesName;
	private string[] CachedGamesID;
	private string[] CachedCatesURL;
	private string[] CachedCatesName;
	private string[] CachedCatesID;
	private string AllGameTopPath;
	private string AllGameTopName;
	private int currentGameIndex;
	private bool isOpenning;
	/// <summary>
	/// Player lists keyed by game name, or by AllGameTopName for the overall list; kept until
	/// ResetData.
	/// </summary>
	private Dictionary<string, PlayerTop[]> CachedTops = new Dictionary<string, PlayerTop[]>();

	public override void StartController(IView view)
	{
		base.StartController(view);

		RegisterEventHandler(new EventHandler(Open));
		RegisterEventHandler(new EventHandler(Close));
		RegisterEventHandler(new EventHandler(ToNextGame));
		RegisterEventHandler(new EventHandler(ToPrevGame));
		RegisterEventHandler(new EventHandler(StartLoadingData));
		RegisterEventHandler(new EventHandler(ChangeToTab));
		RegisterEventHandler(new EventHandler(ResetData));
	}

	private void EnterState(LobbyTopState state)
	{
		switch (state)
		{
			case LobbyTopState.SECOND:
				View.OnUpdateUI("ShowSecondTab", null);
				break;
			case LobbyTopState.FIRST:
				View.OnUpdateUI("ShowFirstTab", null);
				break;
			default:
				break;
		}
	}

	private void ExitState(LobbyTopState state)
	{
		switch (state)
		{
			case LobbyTopState.SECOND:
				View.OnUpdateUI("HideSecondTab", null);
				break;
			case LobbyTopState.FIRST:
				View.OnUpdateUI("HideFirstTab", null);
				break;
			default:
				break;
		}
	}

	private void ChangeState(LobbyTopState nextState)
	{
		if (curState != nextState)
		{
			ExitState(curState);
			curState = nextState;
			EnterState(curState);
		}
	}

	/// <summary>
	/// Only the per-game tab needs a new list when the game changes, because the overall list shown
	/// in FIRST does not depend on the game.
	/// </summary>
	private void LoadTop()
	{
		switch (curState)
		{
			case LobbyTopState.FIRST:
				break;
			case LobbyTopState.SECOND:
				RequestPRX102GetTopInCate();
				break;
			default:
				break;
		}
	}

	#region Ctrl Param
	private void Open(Dictionary<string, object> ctrlparams)
	{
		isOpenning = true;
	}

	private void Close(Dictionary<string, object> ctrlparams)
	{
		isOpenning = false;
	}

	private void StartLoadingData(Dictionary<string, object> ctrlparams)
	{
		RequestPRX101GetTopCate();
	}

	private void ToNextGame(Dictionary<string, object> ctrlparams)
	{
		// Wraps around: with three games, index 2 moves to 0. CachedGamesName must already be
		// filled by PRX101Handle.
		if (currentGameIndex == CachedGamesName.Length - 1)
		{
			SetCurrentGame(0);
		}
		else
		{
			SetCurrentGame(currentGameIndex + 1);
		}
	}

	private void ToPrevGame(Dictionary<string, object> ctrlparams)
	{
		// Wraps around the other way: with three games, index 0 moves to 2.
		if (currentGameIndex == 0)
		{
			SetCurrentGame(CachedGamesName.Length - 1);
		}
		else
		{
			SetCurrentGame(currentGameIndex - 1);
		}
	}

	private void ChangeToTab(Dictionary<string, object> ctrlparams)
	{
		int index = (int)ctrlparams["index"];
		// Index 0 opens the overall tab and index 1 the per-game tab. Choosing the tab already
		// shown sends nothing, and other indexes are ignored.
		switch (index)
		{
			case 0:
				if (curState != LobbyTopState.FIRST)
				{
					ChangeState(LobbyTopState.FIRST);
					RequestPRX102GetTopAllGame();
				}
				break;
			case 1:
				if (curState != LobbyTopState.SECOND)
				{
					ChangeState(LobbyTopState.SECOND);
					RequestPRX102GetTopInCate();
				}
				break;
			default:
				break;
		}
	}

	private void ResetData(Dictionary<string, object> ctrlparams)
	{
		Debug.Log("Reset Data");
		// curState is set straight to FIRST without ExitState or EnterState, so a later
		// ChangeState(FIRST) makes no view call. The game arrays are not cleared here;
		// PRX101Handle rebuilds them.
		currentGameIndex = 0;
		curState = LobbyTopState.FIRST;
		CachedTops.Clear();
		AllGameTopName = string.Empty;
		AllGameTopPath = string.Empty;
		TopCates = null;
	}
	#endregion

	#region View
	private void GetTopCatesFail(string msg)
	{
		Dictionary<string, object> ctrlparams = new Dictionary<string, object>();
		ctrlparams.Add("msg", msg);
		View.OnUpdateUI("GetTopCatesFail", ctrlparams);
	}

	private void ShowUI()
	{
		View.OnUpdateUI("ShowUI", null);
	}

	/// <summary>
	/// Updates the title shown for the game and, in SECOND, requests or shows that game's list
	/// through LoadTop.
	/// </summary>
	private void SetCurrentGame(int index)
	{
		currentGameIndex = index;
		string gameName = CachedGamesName[currentGameIndex];
		Dictionary<string, object> ctrlparams = new Dictionary<string, object>();
		ctrlparams.Add("game_title", gameName);
		View.OnUpdateUI("SetCurrentGame", ctrlparams);
		LoadTop();
	}

	private void SetCatesName()
	{
		Dictionary<string, object> ctrlparams = new Dictionary<string, object>();
		ctrlparams.Add("first_cate", AllGameTopName);
		ctrlparams.Add("other_cates", CachedCatesName);
		View.OnUpdateUI("SetCatesName", ctrlparams);
	}

	private void UpdateTopList(PlayerTop[] playerTop)
	{
		Dictionary<string, object> ctrlparams = new Dictionary<string, object>();
		ctrlparams.Add("playerTop", playerTop);
		View.OnUpdateUI("UpdateTopList", ctrlparams);
	}

	private void UpdateNoData()
	{
		View.OnUpdateUI("UpdateNoData", null);
	}
	#endregion

	#region Send Request
	/// <summary>
	/// Cached categories are reused, so after the first load only ResetData brings a fresh PRX101
	/// request.
	/// </summary>
	private void RequestPRX101GetTopCate()
	{
		if (TopCates != null)
		{
			PRX101Handle(TopCates);
			return;
		}
		DataListener listener = new DataListener(PRX101HandleResponse);
		PRX_TOPCATE_Request request = new PRX_TOPCATE_Request
		{
			Path = "http://localhost/services/ingame/top_winner.php",
			SenderId = listener.GetHashCode(),
		};
		NetworkConnector.SendOperation(request, listener);
	}

	private void RequestPRX102GetTopAllGame()
	{
		View.OnUpdateUI("SetLoading", null);
		// A cached list is shown without a request, but SetLoading is sent to the view in both
		// cases.
		PlayerTop[] playerTop = CachedTops.ContainsKey(AllGameTopName) ? CachedTops[AllGameTopName] : null;
		if (playerTop != null)
		{
			PRX102TopAllGameHandle(playerTop);
			return;
		}
		DataListener listener = new DataListener(PRX102TopAllGameHandleResponse);
		PRX_TOPINCATE_Requestt request = new PRX_TOPINCATE_Requestt
		{
			Path = AllGameTopPath,
			SenderId = listener.GetHashCode(),
		};
		NetworkConnector.SendOperation(request, listener);
	}

	private void RequestPRX102GetTopInCate()
	{
		View.OnUpdateUI("SetLoading", null);
		string gameName = CachedGamesName[currentGameIndex];
		string url = CachedCatesURL[currentGameIndex];
		PlayerTop[] playerTop = CachedTops.ContainsKey(gameName) ? CachedTops[gameName] : null;
		if (playerTop != null)
		{
			PRX102TopHandle(playerTop);
			return;
		}
		// gameName is captured so the reply is cached under the game that asked for it, even if
		// the user has moved on to another game.
		DataListener listener = new DataListener((coderun, data) => PRX102TopHandleResponse(coderun, data, gameName));
		PRX_TOPINCATE_Requestt request = new PRX_TOPINCATE_Requestt
		{
			Path = url,
			SenderId = listener.GetHashCode(),
		};
		NetworkConnector.SendOperation(request, listener);
	}
	#endregion

	#region Handle Response
	private void PRX101HandleResponse(string coderun, Dictionary<byte, object> data)
	{
		if (!isOpenning)
		{
			return;
		}
		PRX_TOPCATE_Response response = new PRX_TOPCATE_Response(data);
		if (response.ErrorCode != 0)
		{
			// Errors at every stage reach the view as GetTopCatesFail with the server message.
			GetTopCatesFail(response.ErrorMsg);
			return;
		}
		TopCates = response.TopCates;
		AllGameTopPath = response.TopDaiGiaUrl;
		AllGameTopName = response.TopDaiGiaName;
		PRX101Handle(TopCates);
	}

	/// <summary>
	/// Needs at least one category, because SetCurrentGame(0) reads index 0. If curState is still
	/// SECOND at this point, SetCurrentGame also requests the first game's list before ChangeState
	/// moves to FIRST and the overall list is requested.
	/// </summary>
	private void PRX101Handle(TopCate[] topCates)
	{
		CachedGamesName = new string[TopCates.Length];
		CachedCatesURL = new string[TopCates.Length];
		CachedCatesName = new string[TopCates.Length];
		for (int i = 0; i < TopCates.Length; i++)
		{
			CachedGamesName[i] = TopCates[i].GameName;
			CachedCatesURL[i] = TopCates[i].Url;
			CachedCatesName[i] = TopCates[i].TopName;
		}
		ShowUI();
		SetCurrentGame(0);
		SetCatesName();
		ChangeState(LobbyTopState.FIRST);
		RequestPRX102GetTopAllGame();
	}

	private void PRX102TopAllGameHandleResponse(string coderun, Dictionary<byte, object> data)
	{
		if (!isOpenning)
		{
			return;
		}
		PRX_TOPINCATE_Response response = new PRX_TOPINCATE_Response(data);
		if (response.ErrorCode != 0)
		{
			GetTopCatesFail(response.ErrorMsg);
			return;
		}
		CachedTops[AllGameTopName] = response.PlayerTops;
		PRX102TopAllGameHandle(response.PlayerTops);
	}

	private void PRX102TopHandleResponse(string coderun, Dictionary<byte, object> data, string gameName)
	{
		if (!isOpenning)
		{
			return;
		}
		PRX_TOPINCATE_Response response = new PRX_TOPINCATE_Response(data);
		if (response.ErrorCode != 0)
		{
			GetTopCatesFail(response.ErrorMsg);
			return;
		}
		Debug.Log("ADD To DIC: " + gameName);
		CachedTops[gameName] = response.PlayerTops;
		// The list is drawn only if the user is still on that game; otherwise it just stays in the
		// cache.
		if (gameName == CachedGamesName[currentGameIndex])
		{
			PRX102TopHandle(response.PlayerTops);
		}
	}

	private void PRX102TopHandle(PlayerTop[] CachedPlayerTop)
	{
		// A per-game list that arrives while the overall tab is open is not drawn, and an empty
		// list shows the no-data view instead of an empty table.
		if (curState == LobbyTopState.FIRST)
		{
			return;
		}
		if (CachedPlayerTop.Length == 0)
		{
			UpdateNoData();
		}
		else
		{
			UpdateTopList(CachedPlayerTop);
		}
	}

	private void PRX102TopAllGameHandle(PlayerTop[] CachedPlayerTop)
	{
		// The overall list is not drawn while the per-game tab is open, but it was already cached
		// by the caller.
		if (curState == LobbyTopState.SECOND)
		{
			return;
		}
		if (CachedPlayerTop.Length == 0)
		{
			UpdateNoData();
		}
		else
		{
			UpdateTopList(CachedPlayerTop);
		}
	}
	#endregion
}
