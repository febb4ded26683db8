/*
 * Stored object contract: a settable id, nullable creation and update times, a change flag, and
 * methods to accept, mark and translate changes.
 */
using System;

namespace LANTAVAN.Server.Core
{
  public interface IObject
  {
    string ObjectId { get; set; }
    DateTime? CreatedAt { get; }
    DateTime? UpdatedAt { get; }
    bool IsChanged { get; set; }
    void AcceptChanges();
    void NewChanges();
    void Translate(IObject obj);
  }
}
