// Stand-in for the "Dragon" gesture plug-in's listener interfaces that GameManager lists in its base types.
// Nothing calls their members, so they are empty.
public interface IDragonItemListener2d
{
}

public interface IDragonItemListener2dLongTap
{
}

public interface IDragonItemListener2dDoubleTap
{
}

public interface DragonGestureListener
{
}

public interface DragonGestureProcess
{
}
