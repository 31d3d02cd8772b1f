// Stand-in for the UI toolkit's text widget (UILabel): holds the text, colour and font the game sets.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	/// <summary>The localisation key of a label: setting Id shows the key's localised text.</summary>
	public class LocalizedText
	{
		private readonly UILabel label;
		private string id;

		public LocalizedText(UILabel label)
		{
			this.label = label;
		}

		public string Id
		{
			get { return id; }
			set { id = value; label.text = Zenmetor.Localization.Strings.GetString(value); }
		}
	}

	public Color color = Color.white;
	public UIFont font;
	private string mText = "";
	private LocalizedText mLocalizedText;

	public string text
	{
		get { return mText; }
		set { mText = value; }
	}

	public LocalizedText localizedText
	{
		get
		{
			if (mLocalizedText == null)
				mLocalizedText = new LocalizedText(this);
			return mLocalizedText;
		}
	}

	/// <summary>
	/// Size of the printed text in lines: y is the line count, x the longest line in characters
	/// (there are no glyph metrics here).
	/// </summary>
	public Vector2 relativeSize
	{
		get
		{
			string[] lines = (mText ?? "").Split('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = Mathf.Max(longest, line.Length);
			return new Vector2(longest, lines.Length);
		}
	}
}
