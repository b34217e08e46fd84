/// <summary>
/// Simpler three-value product states: None, Opened or Closed.
/// </summary>
public enum ProductStates
{
    None,
    Opened,
    Closed
}
