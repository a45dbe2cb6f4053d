// Stand-in for the NGUI widgets: they hold what NGUI would draw; there is no renderer.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISlider : MonoBehaviour
{
    public float sliderValue;
}

public class UISprite : MonoBehaviour
{
    public int depth;
}
