/*
 * Passes strings from Unity to native functions linked into the iOS app, logging around each call.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public static class IOS_Test
{
	/// <summary>
	/// "__Internal" resolves the symbol from code statically linked into the app binary.
	/// </summary>
	[DllImport("__Internal", EntryPoint="_unityMomentId")]
	private static extern void _unityMomentId(string s1);

	[DllImport("__Internal", EntryPoint="_unityProps")]
	private static extern void _unityProps(string s1);

	public static void StartUp()
	{
	}

	public static void StartVoice()
	{
	}

	public static void StartSpeak(string s1)
	{
	}

	public static void EnterURL(string url)
	{
	}

	public static void NetWorkStatus()
	{
	}

	public static void SendiOSMomentId(string momentId)
	{
		UnityEngine.Debug.Log("向ios发送此刻" + momentId);
		// Unguarded: if this call throws, the exception reaches the caller and the second log is
		// skipped.
		IOS_Test._unityMomentId(momentId);
		UnityEngine.Debug.Log("已经发送，检查ios!" + momentId);
	}

	public static void SendiOSPageInfo(string operaInfo)
	{
		try
		{
			// A thrown exception is logged, and the confirmation log below still runs.
			IOS_Test._unityProps(operaInfo);
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.Log("给IOS发送消息出错：" + ex.Message);
		}
		UnityEngine.Debug.Log("已经发送操作信息，检查ios!" + operaInfo);
	}
}
