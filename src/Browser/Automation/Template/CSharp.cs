// Template that puts the action body at {Contents} inside a Start method marked with ActionStart.
[ActionStart]
public void Start()
{
{Contents}
}
