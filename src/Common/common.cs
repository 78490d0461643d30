/*
 * MonoBehaviour on the GameMain object that holds camera, screen-fit and CSV data settings, plus
 * static fields shared game-wide. Start records the camera position. shakeCamera sets a flag that
 * Update reads to jitter the camera for half a second and then return it to the recorded position.
 * init_2D derives the orthographic size and the screen-fit scale from the aspect ratio. GetCsvData
 * finds a TextAsset in the inspector list by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
	public class common :MonoBehaviour
	{
		#region 资源更新存放地址
		public static string severAreaPath="http://cdn.example/config/severAreaConfig.txt";
		public static string configPath = "http://203.0.113.4:80/config/localConfig.txt";	
		#endregion
		
		#region 语言	
		private static common _instance;		
		#endregion
		
		//设置对外提供实例的方法
		public static common instance { 
			get {
				// Finds the component on the object named GameMain on first access and caches it.
				if (_instance == null) _instance = GameObject.Find("GameMain").GetComponent<common>();
				return _instance;
			}
		}
		
		#region 摄像机
		public static Vector2 MAX_SCREEN_POINT;        //游戏场景宽和高的长度
        public Vector3 CAMERA_POISTION;                         //摄像机位置
		public GameObject mainCamera;							//主摄像机
		public List<Camera> cameraList;                         //摄像机列表	
		public bool is_2D_project;                              //是否 2d 
		public bool is_Horizontal;                              //是否横版
		public float max_standard;                              //游戏场景宽和高的长度 标准
		public string dataPath;									//数据路径			
		
		public bool		sharkCamera;							//摄像机抖动
		public static bool sharkCity;							//城市抖动
		public static bool slowScreen;							//减慢速度
		public static float slowTime;							//减速时间
		public static Vector3 sharkAera;						//抖动范围
		public static float scalFit;							//自动适配屏幕
		
		public static GameObject gBlackSceen;					//黑屏过渡
		
		public static GameState gGameState;                     //游戏状态
		public List<TextAsset> dataList;						//csv数据
		#endregion		
		
		void Awake()
		{			
			
		}
		
		void Start()
		{
			// Saved so that Update can return the camera here after a shake.
			CAMERA_POISTION = mainCamera.transform.position;
		}

		
		public float totalTime;
		private float deltaTime;
		private float sharkVec = 1;     // 摄像机抖动增量
		public void shakeCamera(bool ShakeWrite)
		{
			sharkCamera = true;
			sharkAera = new Vector3(5,5,0);
			
		}
		
		void Update()
		{			
			if(sharkCamera)	
			{
				// A shake runs until totalTime reaches 0.5 s. At most one step happens per 0.05 s,
				// and each step moves the camera by a random 0 to 5 units in x and y. The sign
				// flips every step, and offsets add up until the restore.
				if (totalTime < 0.5f)
				{
					totalTime = totalTime + Time.deltaTime;
					deltaTime += Time.deltaTime;
					if(deltaTime > 0.05f)
					{
						deltaTime = 0;
                        // 每 0.05 秒更新抖动范围
						float sx = UnityEngine.Random.Range(0, 5f) * sharkVec;
						float sy = UnityEngine.Random.Range(0, 5f) * sharkVec;
						sharkVec = -sharkVec;					
						mainCamera.transform.position = mainCamera.transform.position + new Vector3(sx,sy,0);									
					}	
				}else
				{
					sharkCamera = false;
					totalTime = 0;	
					// Restores the saved position and resets totalTime so that a later shake runs
					// its full length.
					mainCamera.transform.position = CAMERA_POISTION;
				}
			}

		}

        /// <summary>
        /// 初始化 2d 屏幕缩放参数 ,适应屏幕，设置摄像机位置
        /// </summary>
		void init_2D()
		{
			
			Vector3 cameraPos;
            cameraPos = new Vector3();
			float aspect = (float)Screen.width / Screen.height;
			// Example: at 1024x768 the aspect is 1.33, so with is_Horizontal, max_standard = (120
			// / 1.33) / 2 = 45 and scalFit = 120 / 1024.
			if(aspect < 1.5)
			{//横版
				if(is_Horizontal)
				{
					this.max_standard = (120 / aspect) / 2;
				}
				cameraPos.x = 60;
				cameraPos.y = 40;

				cameraPos.z = -5;
				MAX_SCREEN_POINT = new Vector2(cameraPos.x * 2, cameraPos.y * 2);
				scalFit = 120 / (float)Screen.width;
				GameObject.Find("UI Root (2D)/Camera").GetComponent<Camera>().orthographicSize = 1.125f;

			}else
			{//竖版
				// This branch does not compute max_standard; its current value sets both the
				// camera height and the orthographic size.
				scalFit = 80 / (float)Screen.height;				
				cameraPos.x = 60;
				cameraPos.y = this.max_standard;
				cameraPos.z = -5;
				MAX_SCREEN_POINT = new Vector2(120,80);
			}			
			mainCamera.transform.position = cameraPos;
			Camera camera;
			camera = (Camera)mainCamera.GetComponent("Camera");
			camera.orthographic = true;
			camera.orthographicSize = this.max_standard;
            // Updated so that a shake restores to the fitted position.
            CAMERA_POISTION = mainCamera.transform.position;
		} 
		
		public TextAsset GetCsvData(string name)
		{
			// Linear search by asset name; the first match wins, and null is returned if none
			// matches.
			for(int i=0;i<dataList.Count;i++)
			{
				if(dataList[i].name == name)
				{
					return dataList[i];
				}	
			}
			return null;
		}
	}
}
