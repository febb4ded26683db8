/*
 * Server-side snapshot of a player's game progress, stored in the Parse class "GameState". It is
 * built from, or refreshed from, a LocalData.GameState. Lives, tutorial index, boosters, scores,
 * stars and completed non-linear tutorials are copied across directly. The nested restaurant data
 * is flattened into five top-level restaurant fields. The event-progress object is serialized to a
 * single string. The constructor and Populate assign the same fields in the same way, so a change
 * to one should be mirrored in the other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Parse;
using LANTAVAN.Utilities;
using User = LANTAVAN.Server.Core.LocalData.User;

namespace LANTAVAN.Server.Core.ServerData
{
  [ParseClassName("GameState")]
  public class GameState : ServerObject
  {
    public GameState()
    {}

    /// <summary>
    /// Both localObject and its RestaurantData are dereferenced, so neither may be null. The lists
    /// are passed to SetProperty as they are, and no new list is built here.
    /// </summary>
    public GameState(LocalData.GameState localObject)
    {
      Boosters = localObject.Boosters;
      Lives = localObject.Lives;
      TutorialIndex = localObject.TutorialIndex;
      Scores = localObject.Scores;
      Stars = localObject.Stars;
      NonLinTutesComplete = localObject.NonLinTutesComplete;
      RestaurantSize = localObject.RestaurantData.Size;
      RestaurantValue = localObject.RestaurantData.Value;
      RestaurantConfiguration = localObject.RestaurantData.Configuration;
      CelebritiesVisited = localObject.RestaurantData.CelebritiesVisited;
      TootsShown = localObject.RestaurantData.TootsShown;

      // Event progress is stored as one serialized string rather than as structured fields. A null
      // local value is saved as an empty string, not as null, so readers must treat "" as meaning
      // no progress.
      EventProgress = localObject.EventProgress != null ? FileIO.SerializeToString(localObject.EventProgress) : String.Empty;
    }

    [ParseFieldName("lives")]
    public int Lives
    {
      get { return GetProperty<int>("Lives"); }
      set { SetProperty(value, "Lives"); }
    }

    [ParseFieldName("tutorialIndex")]
    public int TutorialIndex
    {
      get { return GetProperty<int>("TutorialIndex"); }
      set { SetProperty(value, "TutorialIndex"); }
    }

    [ParseFieldName("nonLinTutesComplete")]
    public IList<int> NonLinTutesComplete
    {
      get { return GetProperty<IList<int>>("NonLinTutesComplete"); }
      set { SetProperty(value, "NonLinTutesComplete"); }
    }

    [ParseFieldName("scores")]
    public IList<int> Scores
    {
      get { return GetProperty<IList<int>>("Scores"); }
      set { SetProperty(value, "Scores"); }
    }

    [ParseFieldName("stars")]
    public IList<int> Stars
    {
      get { return GetProperty<IList<int>>("Stars"); }
      set { SetProperty(value, "Stars"); }
    }

    [ParseFieldName("boosters")]
    public IList<int> Boosters
    {
      get { return GetProperty<IList<int>>("Boosters"); }
      set { SetProperty(value, "Boosters"); }
    }

    [ParseFieldName("restaurantSize")]
    public int RestaurantSize
    {
      get { return GetProperty<int>("RestaurantSize"); }
      set { SetProperty(value, "RestaurantSize"); }
    }

    [ParseFieldName("restaurantValue")]
    public int RestaurantValue
    {
      get { return GetProperty<int>("RestaurantValue"); }
      set { SetProperty(value, "RestaurantValue"); }
    }

    [ParseFieldName("restaurantConfiguration")]
    public IList<string> RestaurantConfiguration
    {
      get { return GetProperty<IList<string>>("RestaurantConfiguration"); }
      set { SetProperty(value, "RestaurantConfiguration"); }
    }

    [ParseFieldName("celebritiesVisited")]
    public IList<int> CelebritiesVisited
    {
      get { return GetProperty<IList<int>>("CelebritiesVisited"); }
      set { SetProperty(value, "CelebritiesVisited"); }
    }

    [ParseFieldName("tootsShown")]
    public IList<int> TootsShown
    {
      get { return GetProperty<IList<int>>("TootsShown"); }
      set { SetProperty(value, "TootsShown"); }
    }

    [ParseFieldName("eventProgress")]
    public string EventProgress
    {
      get { return GetProperty<string>("EventProgress"); }
      set { SetProperty(value, "EventProgress"); }
    }

    /// <summary>
    /// Overwrites every field of an existing server object in place. It uses the same mapping and
    /// null rules as the converting constructor.
    /// </summary>
    public void Populate(LocalData.GameState localObject)
    {
      Boosters = localObject.Boosters;
      Lives = localObject.Lives;
      TutorialIndex = localObject.TutorialIndex;
      Scores = localObject.Scores;
      Stars = localObject.Stars;
      NonLinTutesComplete = localObject.NonLinTutesComplete;
      RestaurantSize = localObject.RestaurantData.Size;
      RestaurantValue = localObject.RestaurantData.Value;
      RestaurantConfiguration = localObject.RestaurantData.Configuration;
      CelebritiesVisited = localObject.RestaurantData.CelebritiesVisited;
      TootsShown = localObject.RestaurantData.TootsShown;
      EventProgress = localObject.EventProgress != null ? FileIO.SerializeToString(localObject.EventProgress) : String.Empty;
    }
  }
}
