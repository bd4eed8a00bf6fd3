/*
 * Builds a character select screen with three grey sprites and an arrow, then checks the saved
 * sprite index, the arrow's parent and local position, and the fade toward the chosen sprite.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CharacterSelectTests : EngineTest {
	[Fact]
	public void ArrowStepsWithWrapAroundSavesTheIndexAndFadesTheSprites() {
		CharacterSelectManager select = Add<CharacterSelectManager>("CharacterSelectManager");
		Image[] sprites = Enumerable.Range(0, 3).Select(i => Add<Image>("Sprite" + i)).ToArray();
		foreach (Image sprite in sprites) sprite.color = new Color(0.6f, 0.6f, 0.6f, 1f);
		select.PlayerSprites = sprites.Select(s => s.transform).ToArray();
		select.ArrowImage = Add<Image>("Arrow");
		select._spriteFadeOutColor = new Color(0.2f, 0.2f, 0.2f, 1f);

		Engine.Frame(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("player_SpriteIndex"));
		Assert.Same(select.PlayerSprites[1], select.ArrowImage.transform.parent);

		// Starting from index 1 with three sprites, the steps go 1 to 2, wrap to 0, then back to
		// 2, 1 and 0, so the wrap is crossed in both directions.
		foreach (int direction in new[] { 1, 1, -1, -1, -1 }) select.OnArrowClick(direction);
		Assert.Equal(0, PlayerPrefs.GetInt("player_SpriteIndex"));
		Assert.Same(select.PlayerSprites[0], select.ArrowImage.transform.parent);
		Assert.Equal(new Vector3(0, 85), select.ArrowImage.rectTransform.localPosition);

		Frames(20);
		Assert.True(sprites[0].color.r > 0.95f);
		Assert.All(sprites.Skip(1), s => Assert.InRange(s.color.r, 0.2f, 0.25f));
	}
}
