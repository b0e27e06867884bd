/*
 * Holds three Water-theme UI pieces. MenuComponent owns the Hint, Reveal and Menu buttons. Its
 * constructor sets how each button's frame changes when pressed and released, Draw lays the
 * buttons out in one row, and ShowContinueButton later clears that row and puts a single glowing
 * CONTINUE button in its place. MultiplierMeterComponent shows a bar that fills while a fish
 * marker slides through six fixed stops, one stop per ProgressMeter call. InstantWinBoard turns a
 * string into a Word and shows its first six letters on a scaled bar, then shifts everything so
 * the node acts as if anchored at its lower left.
 */
using System;
using System.Collections.Generic;
using CocosSharp;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Animations;
using DorreVel.Shared.Renderers.Layouts;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;
using SOLRANEX.Games.Crossword;


namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Sprites
{
    internal class MenuComponent : UIComponent
    {
        /// <summary>
        /// Ninety-five percent of the screen width split three ways, one share per button; a
        /// 1080-wide screen gives 1080 * 0.95 / 3 = 342.
        /// </summary>
        protected float _StandardWidth = (float)ScreenConfig.Width * 0.95f / 3;
        protected float _LargeWidth = (float)ScreenConfig.Width * 0.95f ;

        /// <summary>
        /// Kept as a field so ShowContinueButton can reach it. It is created in Draw, so Draw must
        /// run before ShowContinueButton.
        /// </summary>
        protected CCLabel _SpacerLabel;

        public bool RevealPressed { get; set; }
        public LabelButton HintButton { get; set; }
        public LabelButton MenuButton { get; set; }
        public LabelButton RevealButton { get; set; }
        /// <summary>
        /// Set only inside the callback that ShowContinueButton schedules, so it stays null until
        /// that callback has run.
        /// </summary>
        public CCNode GlowElem
        {
            get;
            protected set;
        }

        public List<ButtonSprite> Buttons { get; set; }

        /// <summary>
        /// All three buttons get the same standard width and a Name. Each button subscribes this
        /// component through Add.
        /// </summary>
        public MenuComponent()
        {
            Buttons = new List<ButtonSprite>();
            HintButton = new LabelButton(new CCLabel(" HINT ", "Cooper Black", 26f, CCLabelFormat.SystemFont), ThemeManager.Map("GreenButton"));
            HintButton.SetWidth(_StandardWidth);
            HintButton.Name = "Hint";
            Add(HintButton);

            MenuButton = new LabelButton(new CCLabel(" MENU ", "CooperBlack", 26f, CCLabelFormat.SystemFont), ThemeManager.Map("PurpleButton"));
            MenuButton.SetWidth(_StandardWidth);
            MenuButton.Name = "Menu";
            Add(MenuButton);

            RevealButton = new LabelButton(new CCLabel(" REVEAL ALL ", "CooperBlack", 26f, CCLabelFormat.SystemFont), ThemeManager.Map("OrangeButton"));
            RevealButton.SetWidth(_StandardWidth);
            RevealButton.Name = "Reveal";
            Add(RevealButton);

            //Hint Button Actions
            HintButton.SetPressedAction(
                new CCCallFunc(
                    () =>
                    {
                        // Pressing swaps in the "/Down" frame. The clicked and released actions
                        // both put back the normal frame, so the button returns to its up look
                        // whichever way the press ends.
                        HintButton.SetSpriteFrame(ThemeManager.Map("GreenButton/Down"));
                        HintButton.resize();
                    }
                )
            );
            HintButton.SetClickedAction(
                new CCCallFunc(
                    () =>
                    {
                        HintButton.SetSpriteFrame(ThemeManager.Map("GreenButton"));
                        HintButton.resize();
                    }
                )
            );
            HintButton.SetReleasedAction(
                new CCCallFunc(
                    () =>
                    {
                        HintButton.SetSpriteFrame(ThemeManager.Map("GreenButton"));
                        HintButton.resize();
                    }
                )
            );

            //Menu Button Actions
            MenuButton.SetPressedAction(
                new CCCallFunc(
                    () =>
                    {
                        MenuButton.SetSpriteFrame(ThemeManager.Map("PurpleButton/Down"));
                        MenuButton.resize();
                    }
                )
            );
            MenuButton.SetClickedAction(
                new CCCallFunc(
                    () =>
                    {
                        MenuButton.SetSpriteFrame(ThemeManager.Map("PurpleButton"));
                        MenuButton.resize();
                    }
                )
            );
            MenuButton.SetReleasedAction(
                new CCCallFunc(
                    () =>
                    {
                        MenuButton.SetSpriteFrame(ThemeManager.Map("PurpleButton"));
                        MenuButton.resize();
                    }
                )
            );

            //Reveal Button Actions
            RevealButton.SetPressedAction(
                new CCCallFunc(
                    () =>
                    {
                        RevealButton.SetSpriteFrame(ThemeManager.Map("OrangeButton/Down"));
                        RevealButton.resize();
                    }
                )
            );
            RevealButton.SetClickedAction(
                new CCCallFunc(
                    () =>
                    {
                        RevealButton.SetSpriteFrame(ThemeManager.Map("OrangeButton"));
                        RevealButton.resize();
                    }
                )
            );
            RevealButton.SetReleasedAction(
                new CCCallFunc(
                    () =>
                    {
                        RevealButton.SetSpriteFrame(ThemeManager.Map("OrangeButton"));
                        RevealButton.resize();
                    }
                )
            );

        }

        /// <summary>
        /// Builds a new row every call, with five entries in this order: Hint, spacer, Reveal,
        /// spacer, Menu. ShowContinueButton depends on that count of five.
        /// </summary>
        public override void Draw()
        {
            base.Draw();
            var hLayout = new HorizontalLayout();
            // Only the first spacer is kept in _SpacerLabel. The second spacer, pushed below, has
            // no reference.
            _SpacerLabel = new CCLabel("  ", "Arial", 20f, CCLabelFormat.SystemFont);
            hLayout.Push(HintButton);
            hLayout.Push(_SpacerLabel);
            hLayout.Push(RevealButton);
            hLayout.Push(new CCLabel("  ", "Arial", 20f, CCLabelFormat.SystemFont));
            hLayout.Push(MenuButton);
            Layout = hLayout;
        }

        /// <summary>
        /// Only subscribes this component to the button. The button is placed on screen through the
        /// layout built in Draw.
        /// </summary>
        public void Add(ButtonSprite sprite)
        {
            sprite.Subscribe(this);
        }

        public void onButtonRelease(ButtonSprite sprite)
        {
            if (RevealPressed || sprite.Equals(HintButton))
            {
                return;
            }
            if (sprite.Equals(RevealButton))
            {
                return;
            }
            else if (sprite.Equals(MenuButton))
            {
                return;
            }
        }

        /// <summary>
        /// Casts Layout to FlowLayout, so the layout that Draw set must be one. The five
        /// RemoveAt(0) calls take out the five entries Draw pushed, front first. The last call
        /// passes false. The Menu button is then given the large purple frames and its Name and
        /// label become CONTINUE, ready to be put back below.
        /// </summary>
        public void ShowContinueButton()
        {
            var actualLayout = (FlowLayout)Layout;
            actualLayout.RemoveAt(0);
            actualLayout.RemoveAt(0);
            actualLayout.RemoveAt(0);
            actualLayout.RemoveAt(0);
            actualLayout.RemoveAt(0, false);
            _SpacerLabel.Text = "                                                                            ";
            MenuButton._ContentLabel.Text = "CONTINUE";
            MenuButton.Name = "CONTINUE";
            MenuButton.SetSpriteFrame(ThemeManager.Map("PurpleButton/Large"));
            MenuButton.SetFrameActions(ThemeManager.Map("PurpleButton/Large/Down"), ThemeManager.Map("PurpleButton/Large"));
            MenuButton.AlignInnerObjects();
            // A delay of 0 runs the block on a later scheduler update rather than inline.
            ScheduleOnce((arg) =>
            {
                var buttonContainer = new CCNode();
                // The container is sized to the button's scaled size, so the layout spaces it by
                // what is visible on screen.
                buttonContainer.ContentSize = MenuButton.ContentSize * MenuButton.ScaleX;
                buttonContainer.AnchorPoint = CCPoint.AnchorMiddle;
                actualLayout.Push(buttonContainer);
                // Placing the button at its scaled size times its anchor puts its lower-left
                // corner at the container's origin. For example, width 200, scale 0.5 and anchor x
                // 0.5 give x = 50, which is half the scaled width of 100.
                MenuButton.PositionX = (MenuButton.ContentSize.Width * MenuButton.ScaleX) * MenuButton.AnchorPoint.X;
                MenuButton.PositionY = (MenuButton.ContentSize.Height * MenuButton.ScaleY) * MenuButton.AnchorPoint.Y;
                var glowAnimation = new LargeButtonGlow(MenuButton);
                GlowElem = glowAnimation.GlowSprite;
                GlowElem.Position = MenuButton.Position;
                glowAnimation.Start();
                // The glow and the button share z-order 0, so the child added later draws on top.
                // The glow is added first so it stays behind the button.
                buttonContainer.AddChild(GlowElem, 0);
                buttonContainer.AddChild(MenuButton, 0);
            }, 0f);
        }

        /// <summary>
        /// Needs GlowElem to be set, so call it only after ShowContinueButton's scheduled block has
        /// run. It stops the glow's actions and detaches the glow; the button stays in its
        /// container.
        /// </summary>
        public void RemoveContinueButtonGlow()
        {
            GlowElem.StopAllActions();
            GlowElem.RemoveFromParent();
        }
    }

    public class MultiplierMeterComponent : CCNode
    {
        private ASprite _EmptyMeter;
        private ASprite _FullMeter;
        public ASprite _Fish;

        private int CurrentPos { get; set; }
        /// <summary>
        /// Maps stop index 0 to 5 onto the fish's target x. ProgressMeter moves the fish to these
        /// values one stop at a time.
        /// </summary>
        private IDictionary<int, float> _Positions;


        public MultiplierMeterComponent()
        {
            InitPositions();
            InitSprites();
        }

        private void InitPositions()
        {
            _Positions = new Dictionary<int, float>()
            {
                { 0, 7f },
                { 1, 188f },
                { 2, 362f },
                { 3, 535f },
                { 4, 709f },
                { 5, 889f },
            };
            // Also the only reset that ResetMeter performs. It runs no action on the sprites, so
            // their positions and the bar's clip stay as they are.
            CurrentPos = 0;
        }

        public void InitSprites()
        {
            _EmptyMeter = new ASprite("crossword/water/ui/mult_meter/blank", false);
            _FullMeter = new ASprite("crossword/water/ui/mult_meter/full", false);
            _Fish = new ASprite("crossword/water/ui/mult_meter/fish", false);
            // Sets both axes to 90% of the fish's current X scale.
            _Fish.Scale = _Fish.ScaleX * .9f;
            this.AddChild(_EmptyMeter);
            this.AddChild(_FullMeter);
            this.AddChild(_Fish);

            // Set the sprites to middle left anchor positions
            var left = _FullMeter.TextureRectInPixels.MinX;
            var bottom = _FullMeter.TextureRectInPixels.MinY;
            var right = _FullMeter.TextureRectInPixels.MaxX;
            var top = _FullMeter.TextureRectInPixels.MaxY;
            _EmptyMeter.AnchorPoint = CCPoint.AnchorMiddleLeft;
            _FullMeter.AnchorPoint = CCPoint.AnchorMiddleLeft;
            // Clips the full bar to zero width at full height, so it starts empty. CCClipSprite in
            // GetMeterAction grows it from here.
            _FullMeter.TextureRectInPixels = new CCRect(left, bottom, 0, top - bottom);
            // Moves the full bar left by half its unclipped texture width. GetMeterAction later
            // moves it right by half of each delta.
            _FullMeter.PositionX -= (right - left) / 2;
            // The fish starts at x 0, so the first advance measures its delta from 0 and not from
            // stop 0's value of 7.
            _Fish.PositionX = 0;

            // The node takes its size from the empty bar.
            ContentSize = _EmptyMeter.ContentSize;
        }

        public void ResetMeter()
        {
            InitPositions();
        }

        /// <summary>
        /// Advances only while CurrentPos is below 5, so five calls after a reset reach the last
        /// stop and later calls do nothing. The delta is measured from the fish's current x. The
        /// first call gives 188 - 0 = 188, eased over 2 seconds.
        /// </summary>
        public void ProgressMeter()
        {
            if (0 <= CurrentPos && CurrentPos < _Positions.Count - 1)
            {
                CurrentPos++;
                RunProgressActions(2, _Positions[CurrentPos] - _Fish.PositionX);
            }
        }

        /// <summary>
        /// The clip and a move by half the delta run together for the same duration, and the pair
        /// is eased as one action.
        /// </summary>
        private CCFiniteTimeAction GetMeterAction(float duration, float deltaX)
        {
            return GetEasedAction(
                new CCSpawn(
                    new CCClipSprite(duration, deltaX),
                    new CCMoveBy(duration, new CCPoint(deltaX / 2, 0))
                )
            );
        }

        /// <summary>
        /// Stops the running bar and fish actions before starting new ones, so a new advance
        /// replaces a move that is still in progress instead of stacking with it.
        /// </summary>
        private void RunProgressActions(float duration, float deltaX)
        {
            ScheduleOnce((arg) =>
            {
                StopProgressActions();
                _FullMeter.RunAction(GetMeterAction(duration, deltaX));
                _Fish.RunAction(
                    GetEasedAction(
                        new CCMoveBy(duration, new CCPoint(deltaX, 0))
                    )
                );
            }, 0f);
        }

        private void StopProgressActions()
        {
            _FullMeter.StopAllActions();
            _Fish.StopAllActions();
        }

        private CCFiniteTimeAction GetEasedAction(CCFiniteTimeAction action)
        {
            // Exponential ease-out: the move starts fast and slows into the stop.
            return new CCEaseExponentialOut(action);
        }

    }

    //grid that displays the word that you are trying to find to get the bonus
    public class InstantWinBoard : ASprite
    {
        //current word that you should find
        public Word _BonusWord {get; set;}
        //background picture of grid
        public ASprite _BackgroundImg { get; set; }


        public int _LettersFound { get; set; }

        //list to hold the sprites of the instant win letters
        public List<InstantWinLetterSprite> spriteList;

        /// <summary>
        /// The background and the letters both sit at the origin at first. Each letter sprite is
        /// scaled to 0.415 and placed left to right across the bar, and the anchor shift is applied
        /// last. ContentSize is then set to the background's scaled size.
        /// </summary>
        public InstantWinBoard(string data)
        {
            _BonusWord = new Word();
            SetData(data);
            this._LettersFound = 0;

            _BackgroundImg = new ASprite("crossword/20$/instantWinBar", false);
            //a buffer that makes the word bank grid smaller
            //add to the main scene
            this._BackgroundImg.Scale = .42f;
            AddChild(_BackgroundImg);

            //set up the instant win letter sprites
            //and scale down
            spriteList = new List<InstantWinLetterSprite>();
            InstantWinLetterSprite curSprite;

            // Holds the x for the next letter. Letter 0 starts at the background's left edge plus
            // 0.63 of its own width; a scaled bar of width 400 and letters of width 50 give -200 +
            // 31.5 = -168.5. Each later letter moves one letter width further right.
            float leftMostX = 0f;
            // Only the first six entries of _BonusWord.Letters are shown, so data is expected to
            // give at least six letters.
            for (var i = 0; i < 6; i++){
                curSprite = new InstantWinLetterSprite(_BonusWord.Letters[i]);
                curSprite.Scale = .415f;
                spriteList.Add(curSprite);
                AddChild(curSprite);

                //position initial letter sprite
                if (i == 0){
                    //find center of bonus word background image
                    leftMostX = (_BackgroundImg.ScaledContentSize.Width  /  2.0f) *  -1.0f;
                    //offset by part of the width of the letter sprite
                    leftMostX = leftMostX + (float)(curSprite.ScaledContentSize.Width * .63);
                }
                //position og letter sprite
                curSprite.Position = new CCPoint(
                    leftMostX,
                    curSprite.PositionY - curSprite.ScaledContentSize.Height*0.25f
                );
                //position subsequent letter sprite
                leftMostX += curSprite.ScaledContentSize.Width;
                
            }



            //performs a translation to the sprites so that the anchor is the lower left corner
            SimulateLowerLeftAnchor();

            //change of scale, etc altered the true Content Size of the image (height, width)
            this.ContentSize = _BackgroundImg.ScaledContentSize;
        }

        /// <summary>
        /// Creates one Letter per character of the string, in order, and passes each to
        /// _BonusWord.add.
        /// </summary>
        public void SetData(string grid)
        {
            for (var i = 0; i < grid.Length; i++)
            {
                
                var newLetter = new Letter(grid[i]);
                this._BonusWord.add(newLetter);
            }
        }

        //performs a translation to the sprites so that the anchor is the lower left corner
        public void SimulateLowerLeftAnchor(){
            // With the background centred at the origin, the shift is half its scaled size. A 400
            // x 60 scaled bar gives (200, 30), which moves its lower-left corner to (0, 0).
            var widthX = _BackgroundImg.PositionX + _BackgroundImg.ScaledContentSize.Width / 2;
            var heightY = _BackgroundImg.PositionY + _BackgroundImg.ScaledContentSize.Height/2;
            var shift = new CCPoint(widthX, heightY);
            _BackgroundImg.Position = _BackgroundImg.Position + shift;
            //shift over all the letter sprites by a 2d vector (x, y)
            foreach (var el in spriteList){
                // Each letter moves by the same vector, so it keeps its offset from the
                // background.
                el.Position = el.Position + shift;
            }
        }

    }
}
