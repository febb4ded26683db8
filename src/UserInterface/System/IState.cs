/*
 * Screen state with a scene to load, init that answers through a callback, and begin, end and
 * escape handling.
 */
using System;

namespace UserInterface.System
{
  public interface IState
  {
    string SceneToLoad { get; }
    void InitState(Action callback);
    void BeginState();
    void EndState();
    void Escape();
  }
}
