/*
 * A named run of tutorial steps. Level is the level index the set teaches (-1 when it is not tied
 * to one); Position is where its skip button sits (None: the set cannot be skipped); OnComplete runs
 * when its last step has fired and OnRemove when the player skips it.
 */
using System;
using System.Collections.Generic;

namespace Mediators.Tutorial
{
  public class TutorialSet
  {
    public TutorialSet(string name, List<TutorialStep> steps, int level = -1, Action onComplete = null, ScreenPos position = ScreenPos.None, Action onRemove = null)
    {
      Name = name;
      Steps = steps;
      Level = level;
      OnComplete = onComplete;
      Position = position;
      OnRemove = onRemove;
    }

    public string Name { get; private set; }

    public List<TutorialStep> Steps { get; private set; }

    public int Level { get; private set; }

    public Action OnComplete { get; private set; }

    public ScreenPos Position { get; private set; }

    public Action OnRemove { get; private set; }
  }
}
