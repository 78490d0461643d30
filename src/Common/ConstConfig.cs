/*
 * Two static strings that locate the remote server-area and local configuration files.
 */
using UnityEngine;

namespace Common
{
	public class ConstConfig
	{
		public static string severAreaPath="http://cdn.example/config/severAreaConfig.txt";
		public static string configPath = "http://203.0.113.4:80/config/localConfig.txt";	
	}
}
