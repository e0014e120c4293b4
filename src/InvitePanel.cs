/*
 * Panel exposing title and subtitle labels plus back and invite buttons; behaviour comes from
 * BasePanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvitePanel : BasePanel
{
	public Text TitleText;
	public Text SubTitleText;

	public Button BackButton;
	public Button InviteButton;
}
