// Stand-in for NGUI's UILabel (the NGUI package is absent).
public class UILabel : UIWidget
{
    public string text { get; set; }
}
