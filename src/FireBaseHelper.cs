/*
 * Starts Firebase on Android or iOS and subscribes to Cloud Messaging; other platforms only log.
 * On Android, a login analytics event is logged first. Dependencies are then checked
 * asynchronously, and messaging handlers are added only when the status is Available. On iOS the
 * handlers are added at once. The token handler keeps the latest token in RegistrationToken, and
 * the message handler hands each notification body to m_DBMgr through m_ControlMgr.
 */
using UnityEngine;
using Firebase.Messaging;
using System;
using Firebase;
using Firebase.Analytics;

public class FireBaseHelper : ViewBase
{
    public string RegistrationToken = string.Empty;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Init()
    {
        Debug.LogError("FireBase初始化中");

        if (Application.platform == RuntimePlatform.Android)
        {
            Init_Android();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Init_IOS();
        }
        else
        {
            Debug.Log(" -> 当前运行平台SDK服务未实现 ...");
        }
    }

    private void Init_Android()
    {
        Debug.Log(" -> 检测安卓分析服务环境状态 ...");

        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);

        // The continuation may run on a thread other than Unity's main thread, so
        // AddMessagingEventInit and the logging below can run off that thread.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            DependencyStatus dependencyStatus = task.Result;

            // Any status other than Available only logs, so no messaging handlers are added and
            // RegistrationToken stays empty.
            if (dependencyStatus == DependencyStatus.Available)
            {
                Debug.Log(" -> 检测结果 ： ok");
                AddMessagingEventInit();
            }
            else
            {
                Debug.Log(" -> 检测结果 ： not ok");
                Debug.Log(" -> " + string.Format("Could not resolve all Firebase dependencies: {0}", dependencyStatus));

                Debug.LogError(
                  String.Format(
                    "Could not resolve all Firebase dependencies: {0}",
                    dependencyStatus));

                Debug.Log("Firebase SDK 初始化失败...");
            }
        });
    }

    private void Init_IOS()
    {
        AddMessagingEventInit();
    }

    private void AddMessagingEventInit()
    {
        Debug.Log(" -> 添加云消息事件监听 ...");

        // These are static events, so each call adds another subscription; a second Init would
        // handle every token and message twice.
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;

        Debug.Log("Firebase SDK 初始化成功...");
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        Debug.Log("Received Registration Token: " + token.Token);
        // A later token replaces the earlier one.
        this.RegistrationToken = token.Token;
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        Debug.Log("Received a new message from: " + e.Message.From);
        Debug.Log(" -> 收到Firebase消息 ： " + e.Message.Notification.Body);
        m_ControlMgr.m_DBMgr.CreatMessageReceived(e.Message.Notification.Body);
    }

    private void TestLoginEvent()
    {
        Debug.Log(" -> LoginEvent Test ...");
        // Logs the same login event that Init_Android sends.
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);
    }
}
