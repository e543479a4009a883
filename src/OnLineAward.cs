// Declared for the build; the Daily features issue fills it.
public class OnLineAward : UnityDoDesSingle<OnLineAward>
{
    public int GetresidueDegree()
    {
        return 0;
    }

    public bool Refresh(out float countDown)
    {
        countDown = 0;
        return false;
    }

    public void Receive()
    {
    }

    public float Init()
    {
        return 0;
    }
}
