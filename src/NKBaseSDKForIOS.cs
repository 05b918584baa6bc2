/*
 * Declares an empty iOS counterpart that has no members.
 */
using UnityEngine;

public class NKBaseSDKForIOS
{
}
