using System;
using CocosSharp;

using DorreVel.Shared.Renderers.Games.Crossword.Themes.Water;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Animations;
using DorreVel.Shared.Renderers.Themes;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Sprites
{
	/// <summary>
	/// Score panel of a background, title, decoration and either a number label or a pair of score
	/// images, with an optional animated decoration.
	/// </summary>
	public class Scoreboard : ASprite {
		//A container that can be acted on.
		public CCNodeGrid AnimatedElement;

		//The needed sprites.
		public ASprite BackgroundImg  { get; set; }
		public ASprite Decoration { get; set; }
		public ASprite Title  { get; set; }
		public ASprite ScoreboardBackground  { get; set; }
		public ASprite ScoreImg { get; set; }
		public ASprite ScoreImgAlt { get; set; }

		//The label to be used if no score image is sent.
		public CCLabel ScoreLabel { get; set; }

		public int Score;
		/////
		//Constructors

		//Default constructor, primarily used to affirm default values.
		public Scoreboard(){

		}

		/////Constructors where the information is assigned.
		//Constructor used just for an animated decoration.
		public Scoreboard(ASprite Decoration){
			// This constructor sets only Decoration, so animateDecoration skips the panel parts.
			this.Decoration = Decoration;
			//Animate the Decoration
			animateDecoration();
		}

		//Generic constructor, which does not use a score image.
		public Scoreboard(ASprite bkgrd, ASprite decoration, ASprite title, ASprite scoreboardBkgrd, int score){
			//Initialize the elements
			InitElements(bkgrd,decoration,title,scoreboardBkgrd,score);
			//Position the elements.
			PositionElements();
			//Animate the Decoration
			animateDecoration();
		}

		//Generic constructor, which does use a score image.
		public Scoreboard(ASprite bkgrd, ASprite decoration, ASprite title, ASprite scoreboardBkgrd, ASprite scoreImg, ASprite scoreIMGALT){
			//Initialize the elements
			InitElements(bkgrd,decoration,title,scoreboardBkgrd,scoreImg,scoreIMGALT);
			//Position the elements.
			PositionElements();
			//Animate the Decoration
			animateDecoration();
		}

		/////
		//Derived Constructor Helper methods

		//For constructors that use labels.
		protected void InitElements(ASprite bkgrd, ASprite decoration, ASprite title, ASprite scoreboardBkgrd, int score){
			BackgroundImg = bkgrd;
			Decoration = decoration;
			Title = title;
			ScoreboardBackground = scoreboardBkgrd;

			// Spaces around the score pad the label; SetScore later replaces the text with no
			// padding.
			ScoreLabel = new CCLabel(" " + score + " ", "Arial", 20f,
			                                    CCLabelFormat.SystemFont);
			Score = score;
			ScoreImg = null;
			ScoreImgAlt = null;

			// Decoration is added first so it draws behind the other children at equal z order.
			AddChild(Decoration);
			AddChild(BackgroundImg);
			AddChild(Title);
			AddChild(ScoreboardBackground);
			AddChild(ScoreLabel);
		}
		//Used for constructors that use AliveSprites.
		protected void InitElements(ASprite bkgrd, ASprite decoration, ASprite title, ASprite scoreboardBkgrd, ASprite scoreImg, ASprite scoreIMGALT){
			BackgroundImg = bkgrd;
			Decoration = decoration;
			Title = title;
			ScoreboardBackground = scoreboardBkgrd;

			ScoreImg = scoreImg;
			ScoreImgAlt = scoreIMGALT;

			ScoreLabel = null;
			
			AddChild(Decoration);
			AddChild(BackgroundImg);
			AddChild(Title);
			AddChild(ScoreboardBackground);
			AddChild(ScoreImg);
			AddChild(ScoreImgAlt);
		}

		/////
		//Helper methods

		//For decorations which use action sequences.
		public void animateDecoration(){
			// Chosen by the Decoration's Name. A null Name throws here.
			if (Decoration.Name.Equals("PinkCoral"))
			{
				//Setup the Node to act on with the sprite it will act on.

				AnimatedElement = new CCNodeGrid();

				ASprite animatedD = new ASprite(ThemeManager.Map("PinkCoral"), false);
				animatedD.Scale = .5f;
				animatedD.Position = Decoration.Position;
				AnimatedElement.AddChild(animatedD);
				// The waves need a CCNodeGrid, so a copy of the coral is animated inside one and
				// the original is hidden.
				AnimatedElement.RunAction(new CCRepeatForever(new CCWaves(30f, new CCGridSize(5, 5), 10, 5f, 
				                                                          true, true)));
				
				//Prepare the layering and position.
				AddChild(AnimatedElement);
				// Raises the panel parts above the waving copy, which is added with the default z
				// order.
				if (BackgroundImg != null){
					BackgroundImg.ZOrder = 1;
					Title.ZOrder = 1;
					ScoreboardBackground.ZOrder = 1;
				}
				Decoration.Visible = false;
				if (ScoreImg != null && ScoreImgAlt != null){
					ScoreImg.ZOrder = 1;
					ScoreImgAlt.ZOrder = 1;
				}
				if (ScoreLabel != null){
					ScoreLabel.ZOrder = 1;
				}

			}
			
			if (Decoration.Name.Equals("TreasureChest")){
				
				TreasureLetterSparkle sparkleAnimation = new TreasureLetterSparkle(Decoration, 1);
				sparkleAnimation.Start();
			}			
			
			if (Decoration.Name.Equals("scoreBoardCoin")){
				
				TreasureLetterSparkle sparkleAnimation = new TreasureLetterSparkle(Decoration, 2);
				sparkleAnimation.Start();
			}
			
		}

		//A helper method to position elements
		protected void PositionElements(){
			//The order needs careful consideration
			AlignElements();
			// Must come after AlignElements because it reads the background size that
			// AlignElements sets, and before SimulateLowerLeftAnchor, which shifts by that size.
			SetContentSize();
			SimulateLowerLeftAnchor();
		}

		/// <summary>
		/// SetScore writes to ScoreLabel, so this works only on scoreboards built with a score
		/// label.
		/// </summary>
		public void IncrementScore(){
			Score ++;
			SetScore(Score);
		}

		public void DecrementScore(){
			Score --;
			SetScore(Score);
		}

		//Aligns all of the individual elements that makes up this object.
		
		public virtual void AlignElements(){

			// Background is two fifths of the screen wide and one twelfth high. On a 1080 by 1920
			// screen this gives 432 by 160.
			float dims= (float) (ScreenConfig.Width/5.0*2.0);
			float height = (float) (ScreenConfig.Height/12.0);
			BackgroundImg.ContentSize = new CCSize(dims, height);

			Title.Scale = .5f;
			Title.PositionY = this.PositionY + height/4;

			
			ScoreboardBackground.ContentSize = new CCSize(dims*.8f, height*.30f);
			ScoreboardBackground.PositionY = this.PositionY - height/4;

			Decoration.Scale = .5f;
			Decoration.PositionX = this.PositionX - dims*.25f;
			Decoration.PositionY = this.PositionY + height*.5f;
			
			if (ScoreLabel != null){
				ScoreLabel.PositionY = this.PositionY - height/4;
			}
			else if (ScoreImg != null){
				ScoreImg.ContentSize =  new CCSize(dims*.8f, height*.30f);
				ScoreImgAlt.ContentSize =  new CCSize(dims*.8f, height*.30f);

				ScoreImg.PositionY = this.PositionY - height/4;
				ScoreImgAlt.PositionY = this.PositionY - height/4;
				// Only the main score image shows at first; SetScoreImgToAlt swaps them.
				ScoreImgAlt.Visible = false;
				
			}
		}

		//For bonus word UI boards.
		public void DecorationRight(){ Decoration.PositionX = Decoration.PositionX + (float)(ScreenConfig.Width / 5.0); }

		//Positioning needs to be modified for treasure themed Scoreboard.
		public void SetTreasureDecorationPosition(){
			DecorationRight();
			Decoration.Scale = .4f;
			Decoration.PositionX += 30;
			Decoration.PositionY -= 10;
		}

		//For implementing a lower left anchor
		public virtual void SimulateLowerLeftAnchor(){
			var widthX = BackgroundImg.PositionX +
				BackgroundImg.ScaledContentSize.Width / 2;

			var heightY = BackgroundImg.PositionY +
				BackgroundImg.ScaledContentSize.Height/2;

			var shift = new CCPoint(widthX, heightY);


			BackgroundImg.Position = BackgroundImg.Position + shift;
			Decoration.Position = Decoration.Position + shift;
			Title.Position = Title.Position + shift;
			ScoreboardBackground.Position = ScoreboardBackground.Position + shift;

			if (ScoreLabel != null){
				ScoreLabel.Position = ScoreLabel.Position + shift;
			}
			else if (ScoreImg != null){
				ScoreImg.Position = ScoreImg.Position + shift;
				ScoreImgAlt.Position = ScoreImgAlt.Position + shift;
			}

		}

		//Sets the Content Size of this node by the background image.
		public void SetContentSize(){
			var width = BackgroundImg.ScaledContentSize.Width;
			// Adds one twenty-fourth of the screen height above the background, which the
			// decoration raised by half the height can use.
			var height =  BackgroundImg.ScaledContentSize.Height + (float)(ScreenConfig.Height/24.0);
			ContentSize = new CCSize(width, height);
		}

		//Sets the score on the scoreboard.
		public void SetScore(int score){
			SetScore(score.ToString());
		}
		//Set score with a string.
		public void SetScore(string score){
			// ScoreLabel is null on image scoreboards.
			ScoreLabel.Text = score;
		}
		
		//turn off the main score image and turn on the alt score image
		public void SetScoreImgToAlt(){
			ScoreImg.Visible = false;
			ScoreImgAlt.Visible = true;

		}

		
		
	}

	public class ScoreboardBonus : Scoreboard{

		//Secondary elements.
		public ASprite BonusElement {get; set;}

		public ScoreboardBonus(ASprite bkgrd, ASprite decoration, ASprite title, ASprite scoreboardBkgrd, int score, ASprite bonusElement){
			InitElements(bkgrd,decoration,title,scoreboardBkgrd,score);
			InitBonusElement(bonusElement);
			PositionElements();
			animateDecoration();
		}

		protected void InitBonusElement(ASprite bonusElement){
			BonusElement = bonusElement;
			
			AddChild(BonusElement);
			BonusElement.ZOrder = 1;
		}

		public override void AlignElements(){
			base.AlignElements();

			// Set here so the width is fixed before the lower left shift uses its size.
			BonusElement.SetWidth(110);

		}

		//Method for aligning elements in 9-regiment, lower left anchor,
		//instead of 9-regiment, middle right position.
		public override void SimulateLowerLeftAnchor(){

			//Title position
			base.SimulateLowerLeftAnchor();
			// Places the title 15 units from the left edge, whatever its anchor.
			Title.PositionX = Title.ContentSize.Width * Title.ScaleX * Title.AnchorPoint.X +
				15;

			BonusElement.PositionY = Title.PositionY;
			// Places the bonus element 15 units from the right edge of the unscaled background, on
			// the title's row.
			BonusElement.PositionX = BackgroundImg.ContentSize.Width - BonusElement.ContentSize.Width*BonusElement.ScaleX*
				BonusElement.AnchorPoint.X - 15;




		}

		//Called whenever an instant win is achieved to change the "Lock" image to "Unlocked"
		public void UnlockBonusElement(){
			// Keeps the on-screen width when the frame changes, so an unlocked image of another
			// size does not resize the element.
			var originalWidth = BonusElement.ContentSize.Width*BonusElement.ScaleX;
			BonusElement.SetSpriteFrame(ThemeManager.Map("BonusUnlocked"));
			BonusElement.SetWidth(originalWidth);
		}
	}
}
