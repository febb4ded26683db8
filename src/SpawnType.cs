/*
 * Lists spawn modes; None is the zero default value.
 */
using System;

public enum SpawnType
{
  None,
  Random,
  Periodic,
  Field,
  PeriodicField
}
