/*
 * Parse-backed asset metadata stored in the AssetMetaData class: name, update note, description,
 * soft and hard trigger lists, product id, dependency list, category, URL and platform list. Only
 * a parameterless constructor exists, so instances are filled by property assignment or by Parse
 * when loading.
 */
namespace LANTAVAN.Server.Core.ServerData
{
    using System.Collections.Generic;
    using Parse;

    [ParseClassName("AssetMetaData")]
    public class AssetMetaData : ServerObject
    {
        /// <summary>
        /// Parse needs this public parameterless constructor to create instances of the subclass.
        /// </summary>
        public AssetMetaData()
        {

        }

        [ParseFieldName("name")]
        public string Name
        {
            get
            {
                return GetProperty<string>("Name");
            }
            set
            {
                SetProperty(value, "Name");
            }
        }

        [ParseFieldName("updateNote")]
        public string UpdateNote
        {
            get
            {
                return GetProperty<string>("UpdateNote");
            }
            set
            {
                SetProperty(value, "UpdateNote");
            }
        }

        [ParseFieldName("description")]
        public string Description
        {
            get
            {
                return GetProperty<string>("Description");
            }
            set
            {
                SetProperty(value, "Description");
            }
        }

        /// <summary>
        /// Soft and hard triggers are separate string lists; the code attaches no behaviour to
        /// either.
        /// </summary>
        [ParseFieldName("softTrigger")]
        public IList<string> SoftTrigger
        {
            get
            {
                return GetProperty<IList<string>>("SoftTrigger");
            }
            set
            {
                SetProperty(value, "SoftTrigger");
            }
        }

        [ParseFieldName("hardTrigger")]
        public IList<string> HardTrigger
        {
            get
            {
                return GetProperty<IList<string>>("HardTrigger");
            }
            set
            {
                SetProperty(value, "HardTrigger");
            }
        }

        /// <summary>
        /// A plain string; no link to the product records is enforced here.
        /// </summary>
        [ParseFieldName("productId")]
        public string ProductId
        {
            get
            {
                return GetProperty<string>("ProductId");
            }
            set
            {
                SetProperty(value, "ProductId");
            }
        }

        /// <summary>
        /// A list of strings; nothing here checks their format or looks for cycles.
        /// </summary>
        [ParseFieldName("dependencies")]
        public IList<string> Dependencies
        {
            get
            {
                return GetProperty<IList<string>>("Dependencies");
            }
            set
            {
                SetProperty(value, "Dependencies");
            }
        }

        [ParseFieldName("category")]
        public string Category
        {
            get
            {
                return GetProperty<string>("Category");
            }
            set
            {
                SetProperty(value, "Category");
            }
        }

        /// <summary>
        /// Stored as a plain string with no validation.
        /// </summary>
        [ParseFieldName("url")]
        public string Url
        {
            get
            {
                return GetProperty<string>("Url");
            }
            set
            {
                SetProperty(value, "Url");
            }
        }

        /// <summary>
        /// A string list; like every property in this class, its accessors pass their own property
        /// name as the key.
        /// </summary>
        [ParseFieldName("platforms")]
        public IList<string> Platforms
        {
            get
            {
                return GetProperty<IList<string>>("Platforms");
            }
            set
            {
                SetProperty(value, "Platforms");
            }
        }
    }
}
