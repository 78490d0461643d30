/*
 * Wraps a reply of head, body and errorCode that parseData reads from a dictionary; Config adds id
 * and name and parses the same dictionary again after the base constructor.
 */
using System.Collections.Generic;
using AppUtility;

public class NetBody : BassStruct
{
    public string head;
    public object body;
    public string errorCode;

    public NetBody(Dictionary<string, object> dic)
    {
        parseData(dic);
    }
}

public class Config : NetBody
{
    public string id;
    public string name;

    public Config(Dictionary<string, object> dic)
        : base(dic)
    {
        parseData(dic);
    }
}
