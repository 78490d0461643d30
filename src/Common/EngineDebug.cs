/*
 * Sends messages to Unity's console by level and appends each one, with a prefix and newline, to a
 * running string for its level. Error also calls Debug.Break, which pauses play in the editor. The
 * strings keep growing with every call.
 */
using System;
using AppUtility;
using UnityEngine;

namespace Common
{
	public class EngineDebug: Singleton<EngineDebug>
	{
		
		public string _log = string.Empty;
		
		public string _warning=string.Empty;
		
		public string error=string.Empty;
		
		public void AppCheckSlow(System.Object ob)
		{
		}
		
		public void Warmming(string message)
		{
			
			//运行时加入信息  
			_warning = _warning + "Warmming:"+message + "\n";
		
			Debug.LogWarning("Warmming:"+message);
		}
		
		public  void Log(string message) 
		{
			//运行时加入信息
			_log = _log + "Log:"+message + "\n";
			MonoBehaviour.print("Log:"+message);
		}
		
		public void Error(string message)
		{		
			//运行时加入信息
			error = error+ "Error:"+message+ "\n";
			Debug.LogError("Error:"+message);
			Debug.Break();
		}
		
	}
	
}
