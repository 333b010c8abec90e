/*
 * Serializable record holding a game's image URL, name, code, sort value and URL as strings.
 */
using System;

[Serializable]
public class PCGame
{
public string imgUrl;
public string name;
public string gameCode;
public string sorted;
public string url;
}
