using UnityEngine;
	//For use with any object that can be turned... please extend as needed.
	public enum Orientation {LEFT, RIGHT};
