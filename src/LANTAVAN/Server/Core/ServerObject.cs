using Parse;
using System;

namespace LANTAVAN.Server.Core
{
    public partial class ServerObject : ParseObject , IObject
    {
        /// <summary>
        /// Base for all server records; it adds a dirty flag on top of ParseObject.
        /// </summary>
        public ServerObject()
        {
        }

        /// <summary>
        /// Dirty flag kept by hand: NewChanges sets it and AcceptChanges clears it. Nothing here
        /// reads ParseObject's own dirty state.
        /// </summary>
        public Boolean IsChanged { get; set; }

        public void AcceptChanges()
        {
            IsChanged = false;
        }

        public void NewChanges()
        {
            IsChanged = true;
        }

        /// <summary>
        /// IObject Implemented Properties
        /// </summary>
        String IObject.ObjectId
        {
            // Explicit IObject members forward to the ParseObject values; CreatedAt and UpdatedAt
            // are read-only, and stay null until the server has stamped them.
            get { return this.ObjectId; }
            set { this.ObjectId = value; }
        }

        DateTime? IObject.CreatedAt
        {
            get { return this.CreatedAt; }
        }

        DateTime? IObject.UpdatedAt
        {
            get { return this.UpdatedAt; }
        }

        /// <summary>
        /// Copies only the id; CreatedAt and UpdatedAt stay the server's. Subclasses copy their own fields.
        /// </summary>
        public void Translate(IObject obj)
        {
            this.ObjectId = obj.ObjectId;
        }
    }
}
