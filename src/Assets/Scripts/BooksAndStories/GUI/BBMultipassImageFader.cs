/*
 * Fades images by setting the alpha of each widget in the widgets array, whatever transform is
 * passed.
 */
using UnityEngine;

public class BBMultipassImageFader : BBMultipassLineFader
{
	public UIWidget[] widgets;

    public override void setChildrenAlpha(float alpha)
    {
		setChildrenAlpha(transform, alpha);
    }

	public override void setChildrenAlpha(Transform root, float alpha)
	{
		Color c;
		foreach (UIWidget widget in widgets) {
			// Color is a struct, so the edited copy must be assigned back to take effect.
			c = widget.color;
			c.a = alpha;
			widget.color = c;
		}
	}
}
