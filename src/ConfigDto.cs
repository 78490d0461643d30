/*
 * Holds the client's settings: server endpoints, version strings, download URLs and the file names
 * of the CSV data tables, all filled from a key/value dictionary through the inherited parseData.
 * The dictionary constructor then turns table names into loadable URLs. It picks a base location
 * by checking whether the dictionary table exists in the app's persistent data folder, puts that
 * location in front of the table names, and derives the three download URLs from Path. The
 * parameterless constructor does none of this, so an object built with it keeps the raw values.
 */
using AppUtility;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
[Serializable]
public class ConfigDto : BassStruct
{
    //检查更新
    public bool IsCheckUpgrade;
    //连接userServer的端口
    public int userServerPort;
    //游戏服务器，即UserServer的HTTP访问地址
    public string userServerIP = String.Empty;
    //连接connectServer的IP地址
    public string connectServerIP = String.Empty;

    public int connectServerPort;
    //连接聊天服务器
    public string connectChatServerIP;
    public int connectChatServerPort;

    public string dataPath;
    //怪物配置表
    public string monsterCsv;
    public string bulletCsv;
    //游戏资源文件
    public string resouce;
    //字典配置表
    public string dictionaryCsv;
    public string guideCsv;

    //姓名配置表
    public string NameCsv;
    //技能配置表
    public string skillCsv;
    //技能升级配置表
    public string buffCsv;
    //主角配置表
    public string playerCsv;
    //升级配置表
    public string playerLvCsv;
    //道具配置表
    public string itemCsv;
    //掉落配置表
    public string dropCsv;

    //资源
    public string resVersion;
    public string codeVersion;
    public string resourceVersion;

    //下载资源路径
    public string downloadResourceURL;
    public string downloadResURL;
    public string downloadCodeURL;

    //数据版本
    public string dataVersion;

    public string talkCsv;

    public string petCsv;
    public string petLevelCsv;
    public string skillLvCsv;
    public string achieveCsv;
    public string minLevelCsv;
    public string searchingCsv;
    public string taskCsv;
    public string expUpCsv ;
    public string titleCSv;
    public string LevelCsv;
    public string LevelWavePath;

    public string InfinityBossCsv;
    public string InfinityLevelCsv;
    public string VIPCsv;
    public string lotteryCsv;
    public string shopCsv;

    public int isLocalData; //1.本地数据 2.热更新数据

    public string Path = "http://203.0.113.4:80";

    public string LoginIP = "203.0.113.238";

    public string HeadPath;

    public string serverConfigIp;
    public string serverConfigPath;

    public ConfigDto() { } // LitJson makes the object with this one (VersionManager)
    /// <summary>
    /// Path and the table names are read only after parseData has run, so any values it sets are
    /// the ones the URLs and prefixes are built from.
    /// </summary>
    public ConfigDto(Dictionary<string,object> dic)
    {
        resVersion = String.Empty;

        parseData(dic);

        downloadResourceURL = Path + "/Android/config";
        downloadResURL = Path + "/Android/resouce";
        downloadCodeURL = Path + "/Android/code/DownLoadApk.apk";

        // The check uses the bare dictionaryCsv name, so it has to come before the else branch
        // rewrites that field. If the file is absent, tables are read from inside the package
        // through a jar:file URL; otherwise they are read from the persistent csv folder.
        if (!File.Exists(Application.persistentDataPath + "/csv/" + dictionaryCsv))
        {
            HeadPath = "jar:file://" + Application.dataPath + "!/assets/csv/";
        }
        else
        {
            // In this branch the eleven tables below get the full file URL written out directly,
            // on top of the ones prefixed through SetCsvHeadPath further down.
            HeadPath = "file://" + Application.persistentDataPath + "/csv/";
            dictionaryCsv = "file://" + Application.persistentDataPath + "/csv/" + dictionaryCsv;
            NameCsv = "file://" + Application.persistentDataPath + "/csv/" + NameCsv;
            buffCsv = "file://" + Application.persistentDataPath + "/csv/" + buffCsv;
            talkCsv = "file://" + Application.persistentDataPath + "/csv/" + talkCsv;
            skillLvCsv = "file://" + Application.persistentDataPath + "/csv/" + skillLvCsv;
            achieveCsv = "file://" + Application.persistentDataPath + "/csv/" + achieveCsv;
            minLevelCsv = "file://" + Application.persistentDataPath + "/csv/" + minLevelCsv;
            searchingCsv = "file://" + Application.persistentDataPath + "/csv/" + searchingCsv;
            expUpCsv = "file://" + Application.persistentDataPath + "/csv/" + expUpCsv;
            titleCSv = "file://" + Application.persistentDataPath + "/csv/" + titleCSv;
            VIPCsv = "file://" + Application.persistentDataPath + "/csv/" + VIPCsv;
        }

        // Each table listed here gets HeadPath put in front of its name, in both branches. When
        // the tables come from the package, those left off this list, such as dictionaryCsv,
        // NameCsv, buffCsv and talkCsv, keep their bare names.
        SetCsvHeadPath(ref skillCsv);
        SetCsvHeadPath(ref taskCsv);
        SetCsvHeadPath(ref resouce);
        SetCsvHeadPath(ref playerCsv);
        SetCsvHeadPath(ref playerLvCsv);
        SetCsvHeadPath(ref petCsv);
        SetCsvHeadPath(ref petLevelCsv);
        SetCsvHeadPath(ref lotteryCsv);
        SetCsvHeadPath(ref LevelCsv);
        SetCsvHeadPath(ref LevelWavePath);
        SetCsvHeadPath(ref itemCsv);
        SetCsvHeadPath(ref InfinityBossCsv);
        SetCsvHeadPath(ref InfinityLevelCsv);
        SetCsvHeadPath(ref monsterCsv);
        SetCsvHeadPath(ref dropCsv);
        SetCsvHeadPath(ref bulletCsv);
        SetCsvHeadPath(ref shopCsv);
        SetCsvHeadPath(ref guideCsv);
    }

    public void SetCsvHeadPath(ref string csvName,string pathName=null)
    {
        csvName = pathName??HeadPath + csvName;
    }


}
