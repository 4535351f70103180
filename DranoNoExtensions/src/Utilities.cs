/*
 * Declares choices for rotation direction and shape orientation.
 */
using DranoNo.Documents;

namespace DranoNo.Extensions
{
	public enum Direction{Clockwise, AntiClockwise};
	public enum Orientation{Circle, Arc, Rotate};
}
