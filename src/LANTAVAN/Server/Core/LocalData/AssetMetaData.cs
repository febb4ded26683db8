/*
 * Converts a server-side asset metadata record into the local AssetMetaData type by copying its
 * scalar fields and rebuilding each of its four lists. Every list property comes out as a new
 * list, and an empty one when the server value is null, so readers of a converted instance need
 * not null-check them. The parameterless constructor leaves them null.
 */
using System.Collections.Generic;
using ServerAssetMetaData = LANTAVAN.Server.Core.ServerData.AssetMetaData;

namespace LANTAVAN.Server.Core.LocalData
{
    public class AssetMetaData : LocalObject
    {
        public AssetMetaData()
        {
        }

        public AssetMetaData(ServerAssetMetaData serverMetaData)
        {
            Translate(serverMetaData);
            Name = serverMetaData.Name;
            UpdateNote = serverMetaData.UpdateNote;
            Description = serverMetaData.Description;

            // Each copy is a new List, so later edits to the local lists do not change the server
            // object's lists.
            SoftTrigger = (serverMetaData.SoftTrigger != null)
                ? new List<string>(serverMetaData.SoftTrigger)
                : new List<string>();

            HardTrigger = (serverMetaData.HardTrigger != null)
                ? new List<string>(serverMetaData.HardTrigger)
                : new List<string>();

            ProductId = serverMetaData.ProductId;

            Dependencies = (serverMetaData.Dependencies != null)
                ? new List<string>(serverMetaData.Dependencies)
                : new List<string>();

            Category = serverMetaData.Category;
            Url = serverMetaData.Url;

            Platforms = (serverMetaData.Platforms != null)
                ? new List<string>(serverMetaData.Platforms)
                : new List<string>();
        }
        public string Name { get; set; }
        public string UpdateNote { get; set; }
        public string Description { get; set; }
        public List<string> SoftTrigger { get; set; }
        public List<string> HardTrigger { get; set; }
        public string ProductId { get; set; }
        public List<string> Dependencies { get; set; }
        public string Category { get; set; }
        public string Url { get; set; }
        public List<string> Platforms { get; set; }
    }
}
