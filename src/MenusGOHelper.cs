/// <summary>
/// Public GameObject slots for three named menus and for the current and previous menu.
/// </summary>
public class MenusGOHelper : MonoSingleton<MenusGOHelper>
{
    public UnityEngine.GameObject MarathonModeMenu;
    public UnityEngine.GameObject StoreMenu;
    public UnityEngine.GameObject StoryModeMenu;
    public UnityEngine.GameObject CurrentMenu;
    public UnityEngine.GameObject PreviousMenu;
}
