/*
 * Static helpers write, read and delete a text file whose path is path, a double slash and
 * fileName. Three serializable field-only classes hold an app entry, a user record and a list of
 * app entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class FileLoad
{
    /// <summary>
    /// File.WriteAllText creates the file or overwrites all of its existing contents. It does not
    /// create a missing directory.
    /// </summary>
    public static void CreateOrWriteConfigFile(string path, string fileName, string info)
    {
        File.WriteAllText(path + "//" + fileName, info);
    }

    public static void DeleteFile(string path, string fileName)
    {
        File.Delete(path + "//" + fileName);
    }

    public static string LoadFile(string path, string fileName)
    {
        string filePath = path + "//" + fileName;
        // A missing file gives null rather than an exception, so callers must check for null
        // before using the text.
        if (File.Exists(filePath))
        {
            return File.ReadAllText(filePath);
        }
        else
        {
            return null;
        }
    }
}

[Serializable]
public class Game
{
    public string userLanguage;
    public string appName;
    public string packageName;
    public string versionCode;
    public string versionName;
    public string goodsIconUrl;
}

[Serializable]
public class UserInfo
{
    public string language;
    public string headpicurl;
    public int level;
    public string macip;
    public string nickname;
    public string password;
    public int status;
    public string userid;
    public string username;
    public int usertype;
}

[Serializable]
public class Games
{
    public List<Game> appList;
}
