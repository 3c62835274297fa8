/*
 * Switches the login screen between its panels and keeps a back stack of earlier views. SetActive
 * with forward set pushes the current view before changing, and the back button or Escape pops it.
 * While either LoginStatus flag is set, cancel, or back with an empty stack, restarts the whole
 * Sequence instead. A lobby-join callback registered in Awake starts the lobby load, and OnDestroy
 * unregisters it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DrareVo.Common;
using DrareVo.Network;
using UnityEngine;

public class Login : MonoBehaviour
{
	public enum ViewType
	{
		SelectLogin,
		TorbetiaLogin,
		ForgotPW,
		SignUp
	}

	[SerializeField]
	private GameObject selectLogin;

	[SerializeField]
	private GameObject zaldedexLogin;

	[SerializeField]
	private GameObject forgotPassword;

	[SerializeField]
	private GameObject backButton;

	/// <summary>
	/// curView is the view on screen; viewHistory holds the views to return to, newest on top.
	/// </summary>
	private Login.ViewType curView;

	private Stack<Login.ViewType> viewHistory = new Stack<Login.ViewType>();

	private void Awake()
	{
		this.backButton.SetActive(false);
		NmZalderenMonoSingleton<SequenceLobby>.Instance.Callback.AddCallback("OnJoinLobby", new Action<object>(this.OnJoinLobby));
		SoundSystem.Instance.State = SoundSystem.StageState.Casino;
	}

	private void OnDestroy()
	{
		if (NmZalderenMonoSingleton<SequenceLobby>.IsActive)
		{
			// Unregisters only while the lobby singleton is still active.
			NmZalderenMonoSingleton<SequenceLobby>.Instance.Callback.RemoveCallback("OnJoinLobby", new Action<object>(this.OnJoinLobby));
		}
	}

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			this.OnClickBackButton();
		}
	}

	private void OnJoinLobby(object message)
	{
		// Runs on the Sequence singleton rather than on this component, so the load keeps running
		// if this login object is destroyed.
		Coroutine value = NmZalderenMonoSingleton<Sequence>.Instance.StartCoroutine(NmZalderenMonoSingleton<Sequence>.Instance.LoadLobby());
	}

	private void Start()
	{
		this.curView = Login.ViewType.SelectLogin;
		this.viewHistory.Clear();
		// Migration opens SignUp and the flagged login opens the login form, both without pushing
		// history, so the first back press restarts.
		if (LoginStatus.migrateTorbetia)
		{
			this.SetActive(Login.ViewType.SignUp, false);
		}
		else if (LoginStatus.loginTorbetia)
		{
			this.SetActive(Login.ViewType.TorbetiaLogin, false);
		}
		else
		{
			this.SetActive(this.curView, true);
		}
	}

	private void OnClickCancel()
	{
		if (LoginStatus.migrateTorbetia || LoginStatus.loginTorbetia)
		{
			NmZalderenMonoSingleton<Sequence>.Instance.Restart();
			// Clearing both flags lets the next Start show the normal select view.
			LoginStatus.migrateTorbetia = false;
			LoginStatus.loginTorbetia = false;
		}
		else
		{
			// With history cleared, back from the select view does nothing.
			this.viewHistory.Clear();
			this.SetActive(Login.ViewType.SelectLogin, false);
		}
	}

	private void OnClickBackButton()
	{
		if (LoginStatus.migrateTorbetia || LoginStatus.loginTorbetia)
		{
			if (this.viewHistory.Count > 0)
			{
				this.SetActive(this.viewHistory.Pop(), false);
			}
			else
			{
				NmZalderenMonoSingleton<Sequence>.Instance.Restart();
				LoginStatus.migrateTorbetia = false;
				LoginStatus.loginTorbetia = false;
			}
		}
		else if (this.viewHistory.Count > 0)
		{
			// Outside those modes, back with an empty stack does nothing.
			this.SetActive(this.viewHistory.Pop(), false);
		}
	}

	private void OnClickFBLogin()
	{
		PopupTools.ShowLoading(true, 0f, null);
		NmZalderenMonoSingleton<MembershipManager>.Instance.StartFacebookLogin();
	}

	private void OnClickSSLogin()
	{
		this.SetActive(Login.ViewType.TorbetiaLogin, true);
	}

	private void OnClickSignUp()
	{
	}

	private void OnClickForgotPW()
	{
		this.SetActive(Login.ViewType.ForgotPW, true);
	}

	/// <summary>
	/// Shows only the panel for type, and shows the back button on every view but SelectLogin;
	/// SignUp has no panel here, so it hides all three. E.g. from SelectLogin, OnClickSSLogin
	/// pushes SelectLogin and the next back pops it.
	/// </summary>
	public void SetActive(Login.ViewType type, bool foward)
	{
		if (foward)
		{
			this.viewHistory.Push(this.curView);
		}
		this.curView = type;
		this.selectLogin.SetActive(Login.ViewType.SelectLogin == type);
		this.zaldedexLogin.SetActive(Login.ViewType.TorbetiaLogin == type);
		this.forgotPassword.SetActive(Login.ViewType.ForgotPW == type);
		this.backButton.SetActive(Login.ViewType.SelectLogin != type);
	}
}
