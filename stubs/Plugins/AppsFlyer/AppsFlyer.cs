// Stand-in for the AppsFlyer tracking SDK: nothing is sent; each call logs what it would track.
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key)
    {
        Debug.Log("AppsFlyer: dev key set");
    }

    public static void setAppID(string appID)
    {
        Debug.Log("AppsFlyer: app id " + appID);
    }

    public static void loadConversionData(string callbackObject, string callbackMethod, string callbackFailedMethod)
    {
        Debug.Log("AppsFlyer: conversion data to " + callbackObject + "." + callbackMethod + " (none: nothing is tracked)");
    }

    public static void trackAppLaunch()
    {
        Debug.Log("AppsFlyer: track app launch");
    }

    /// <summary>A fixed id of this local install.</summary>
    public static string getAppsFlyerId()
    {
        return "local-appsflyer-id";
    }
}
