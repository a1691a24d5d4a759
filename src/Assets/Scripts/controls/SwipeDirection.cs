/// <summary>
/// Four swipe directions, numbered 0 to 3 in declaration order.
/// </summary>
public enum SwipeDirection
{
	SwipeUp,
	SwipeDown,
	SwipeLeft,
	SwipeRight
}
