// Declared for the build; the Friends issue fills it.
public class FriendListPanel : BaseUI
{
}
