/*
 * Serializable wrapper pairing a list of Cardboard entries with a response code string.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CardboardListResult
{
public List<Cardboard> fovInfos;
public string responseCode;
}
