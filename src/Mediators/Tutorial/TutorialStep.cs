/*
 * Groups a game position with a readiness check and an action to run.
 */
using System;

namespace Mediators.Tutorial
{
  public delegate bool IsReady();

  public struct TutorialStep
  {
      public GamePosition GamePosition;
      public IsReady IsReady;
      public Action action;
  }
}
