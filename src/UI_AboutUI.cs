/// <summary>
/// A single-instance screen: Awake sets UI_AboutUI.instance, and Show and Hide toggle its object.
/// </summary>
public class UI_AboutUI : Cyvotor_ComponentSingletonObject<UI_AboutUI>
{
}
