// Stand-in for NGUI: UISlider, a progress bar (its value is set through it); leaves out dragging.

public class UISlider : UIProgressBar
{
}
