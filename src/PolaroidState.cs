/// <summary>
/// Lists polaroid display states, with unset as the zero default.
/// </summary>
public enum PolaroidState
{
  unset,
  hidden,
  shown,
  gold
}
