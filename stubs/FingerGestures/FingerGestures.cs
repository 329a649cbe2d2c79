// Stand-in for FingerGestures: the swipe gesture that the host sends as the OnSwipe message.
public class FingerGestures {
	public enum SwipeDirection { Right, Left, Up, Down }
}

public class SwipeGesture {
	public FingerGestures.SwipeDirection Direction;
}
