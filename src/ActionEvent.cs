/*
 * Defines nineteen string constants in one static class. Each maps a numbered name to a short code
 * made of "ac" and three digits. Nothing here reads them, so how they are used is up to callers.
 */
using UnityEngine;

public static class ActionEvent
{
    /// <summary>
    /// Each value follows its member number: ACT_EVENT_001 is "ac001" and ACT_EVENT_019 is "ac019".
    /// </summary>
    public const string ACT_EVENT_001 = "ac001";
    public const string ACT_EVENT_002 = "ac002";
    public const string ACT_EVENT_003 = "ac003";
    public const string ACT_EVENT_004 = "ac004";
    public const string ACT_EVENT_005 = "ac005";
    public const string ACT_EVENT_006 = "ac006";
    public const string ACT_EVENT_007 = "ac007";
    public const string ACT_EVENT_008 = "ac008";
    public const string ACT_EVENT_009 = "ac009";
    public const string ACT_EVENT_010 = "ac010";
    public const string ACT_EVENT_011 = "ac011";
    public const string ACT_EVENT_012 = "ac012";
    public const string ACT_EVENT_013 = "ac013";
    public const string ACT_EVENT_014 = "ac014";
    public const string ACT_EVENT_015 = "ac015";
    public const string ACT_EVENT_016 = "ac016";
    public const string ACT_EVENT_017 = "ac017";
    public const string ACT_EVENT_018 = "ac018";
    public const string ACT_EVENT_019 = "ac019";
}
