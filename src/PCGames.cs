/*
 * Serializable wrapper that holds a list of PCGame entries in its pcGameInfoList field.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PCGames
{
public List<PCGame> pcGameInfoList;
}
