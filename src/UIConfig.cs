/*
 * A scene singleton holding the gold icon sprite.
 */
using UnityEngine;

public class UIConfig : MonoBehaviourSingleton<UIConfig>
{
	public Sprite goldIcon;
}
