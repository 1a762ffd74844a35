public class CommonData
{
    public bool isSharedOnFacebook;
    public bool isTutorialShowed;
}
