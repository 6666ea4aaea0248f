/*
 * Static callback-subscription method whose body ignores its three arguments and does nothing.
 */
using UnityEngine;

public class toixlator
{
	public toixlator()
	{
	}
	
	public static void subscribeUnityCallBackFunctions(int callbackindex, string gameobjectname, string metholdname)
	{
	}
}
