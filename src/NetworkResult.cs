/*
 * Parses a JSON server reply into a success flag, code, value and data dictionary. The string
 * constructor deserializes with MiniJSON and treats a reply as successful only when its code is
 * the string "200". The other constructor builds a result directly from the given fields.
 * Read-only properties expose the parsed fields.
 */
using System.Collections.Generic;
using UnityEngine;

using Facebook.MiniJSON;

public class NetworkResult
{
    public bool _success = false;
    public string response = string.Empty;

    public string _code = string.Empty;
    public string _value = string.Empty;
    private Dictionary<string, object> _data = null;

    public NetworkResult()
    {

    }

    public NetworkResult(string response)
    {
        this.response = response;

        Dictionary<string, object> responseObj = Json.Deserialize(response) as Dictionary<string, object>;

        // Unparseable JSON, a non-object root or a missing code leaves the result unsuccessful,
        // with empty code and value and null data.
        if ( responseObj != null && responseObj.ContainsKey ("code"))
        {
            _code = responseObj ["code"] as string;

            if (_code.Equals ("200"))
                _success = true;
            else
                _success = false;
        }
        else
        {
            _success = false;
            return;
        }

        if (responseObj.ContainsKey("value") == true)
        {
            _value = responseObj["value"] as string;
        }

        if (responseObj.ContainsKey("data") == true)
        {
            // data stays null unless the data entry is a JSON object; value and data are read even
            // when the code is not 200.
            _data = responseObj["data"] as Dictionary<string, object>;
        }
    }

    public NetworkResult(string code, bool success, Dictionary<string, object> data = null)
    {
        if (data != null)
            _data = data;
        _code = code;
        _success = success;
    }


    public bool success
    {
        get
        {
            return _success;
        }
    }

    public string code
    {
        get
        {
            return _code;
        }
    }

    public string value
    {
        get
        {
            return _value;
        }
    }

    public Dictionary<string, object> data
    {
        get
        {
            return _data;
        }
    }
  
}
