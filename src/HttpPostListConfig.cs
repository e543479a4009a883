/*
 * Each field is one HttpControl built once when the class loads, so every request to an endpoint
 * goes through that shared object.
 */
using System;

/// <summary>
/// One shared HttpControl per server endpoint; the server address comes from the GAME_SERVER_URL
/// setting.
/// </summary>
public static class HttpPostListConfig
{
    /// <summary>
    /// Read once. A later change to ServerUrl does not reach the addresses already built below.
    /// </summary>
    public static string ServerUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8620/";

    public static HttpControl GetGameConfigData = new HttpControl(ServerUrl + "GetGameConfigData");
    public static HttpControl Register = new HttpControl(ServerUrl + "Register");
    public static HttpControl Wxbind = new HttpControl(ServerUrl + "Wxbind");
    public static HttpControl WXLoin = new HttpControl(ServerUrl + "WXLoin");
    public static HttpControl WXSetHBMoneyUp = new HttpControl(ServerUrl + "WXSetHBMoneyUp");
    public static HttpControl AdEvent = new HttpControl(ServerUrl + "AdEvent");
    public static HttpControl Adreward = new HttpControl(ServerUrl + "Adreward");
    public static HttpControl AddPacket = new HttpControl(ServerUrl + "AddPacket");
    public static HttpControl InitAward = new HttpControl(ServerUrl + "InitAward");
    public static HttpControl WXPay = new HttpControl(ServerUrl + "WXPay");
    public static HttpControl WXFakePay = new HttpControl(ServerUrl + "WXFakePay");
    public static HttpControl WXquery = new HttpControl(ServerUrl + "WXquery");
}
