// The game's stat bar: the level reached and the level the mission recommends (the yellow mark).
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
	public int value;
	public int value_yellow;

	public void updateBar(int level) { value = level; }
	public void updateBarYellow(int level) { value_yellow = level; }
}
