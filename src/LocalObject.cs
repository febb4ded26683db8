/*
 * Base for local data records: it holds the object id and timestamps copied from a server object
 * by Translate, plus an IsChanged flag that AcceptChanges clears and NewChanges sets.
 */
using System;

[Serializable]
public class LocalObject : LANTAVAN.Server.Core.IObject
{
    [UnityEngine.SerializeField]
    private string _objectId;

    public LocalObject()
    {
    }

    public string ObjectId
    {
        get
        {
            return _objectId;
        }
        set
        {
            _objectId = value;
        }
    }

    public DateTime? CreatedAt { get; set; }

    public DateTime? UpdatedAt { get; set; }

    /// <summary>
    /// JsonIgnore keeps the flag out of Newtonsoft JSON, so a deserialized object starts with
    /// IsChanged false.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public bool IsChanged { get; set; }

    public void AcceptChanges()
    {
        IsChanged = false;
    }

    public void NewChanges()
    {
        IsChanged = true;
    }

    public void Translate(LANTAVAN.Server.Core.IObject serverObject)
    {
        ObjectId = serverObject.ObjectId;
        CreatedAt = serverObject.CreatedAt;
        UpdatedAt = serverObject.UpdatedAt;
    }
}
