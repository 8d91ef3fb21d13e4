/// <summary>
/// A single-instance screen reached through UI_ArsenalManagerUI.instance once its Awake has run.
/// </summary>
public class UI_ArsenalManagerUI : Cyvotor_ComponentSingletonObject<UI_ArsenalManagerUI>
{
}
