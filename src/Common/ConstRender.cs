/*
 * Static render settings shared across the game. Only PROJECT_2D, PROJECT_HORIZONTAL and
 * cameraList get initial values here; the screen bounds, camera, scale and standard fields start
 * at their defaults.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    public class ConstRender
    {
        //是否 2d 
        public static bool PROJECT_2D = true;
        //是否横版
        public static bool PROJECT_HORIZONTAL = true;
        //最大值
        public static Vector2 MAX_SCREEN_POINT;
        //摄像机位置
        public static Vector3 CAMERA_POISTION;
        //摄像机列表
        public static List<Camera> cameraList = new List<Camera>();
        //缩放值
        public static float SCAL_FIT;
        //主摄像机
        public static Camera MAIN_CAMERA;
        //最大值 标准
        public static float MAX_STANDARD;
    }
}
