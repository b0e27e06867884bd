/*
 * Builds and runs the submarine bonus round, in which a tap fires a missile that blows open a box
 * and uncovers the round's multiplier. Draw creates the sprites, stacks them in a vertical layout
 * and puts the submarine off the left edge. It then shows the instructions dialog or starts the
 * submarine at once. Taps on the submarine, or on the target, box or cycling multiplier once
 * IntroDialogClosed is set, lead to SubTapped. That fires the missile. Its completion starts the
 * box explosion, whose completion sets Revealed and sends the submarine away; that escape's
 * completion dispatches "onMultiplierAppeared". Scene2 must hold a GameScene before Draw runs.
 */
using System;
using CocosSharp;

using DorreVel.Shared.Renderers.Layouts;
using DorreVel.Shared.Renderers.Sprites;
using SOLRANEX.Games;
using SOLRANEX.Games.Monitor;
using DorreVel.Shared.Renderers.Games.Bonus.Animations;
using DorreVel.Shared.Renderers.Themes;
using System.Collections.Generic;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Caching;

namespace DorreVel.Shared.Renderers.Games.Bonus.Sprites{
    public class BonusComponent
        : AGameComponent,  
        DorreVel.Shared.Renderers.Games.Bonus.Animations.MissileFire.ICompletionListener,  
        Submarine.ITapListener,  
        BoxExplosionAnimation.ICompletionListener,
        SubmarineEscapesAnimation.ICompletionListener,  
        ButtonSprite.ITouchListener{

        /// <summary>
        /// Draw casts this to GameScene, both to read the outcome map in getWinningComponent and to
        /// add the dialog layer, so an unset or non-GameScene value throws there.
        /// </summary>
        public CCScene Scene2 { set; get; }

        protected Submarine _Submarine;
        protected ASprite _TitleBox;
        protected ASprite _MultiplierBox;
        protected ASprite _Multiplier;
        protected ASprite _TargetIndicator;
        /// <summary>
        /// Built by calculateTrueMultiplier from the game's Letter. In Draw it is sized to match
        /// _MultiplierBox and sits under it, so it shows once the box is hidden after the missile
        /// hits.
        /// </summary>
        protected ASprite _RevealedMultiplier;
        protected BonusBox _BonusBox;
        protected WinningsComponent _WinningsComponent;

        /// <summary>
        /// Set only when the box explosion finishes. The escape-animation callback checks it, so
        /// the result is announced only after the reveal.
        /// </summary>
        public bool Revealed;
        public LabelButton _MenuButton { get; set; }
        /// <summary>
        /// Until true, touches on the target, box and multiplier are not passed to the submarine,
        /// so nothing fires while the instructions dialog is open.
        /// </summary>
        public bool IntroDialogClosed;
        public BonusComponent(AGame game)
            : base(game)
        {
            Revealed = false;
            IntroDialogClosed = false;

            // The cast throws InvalidCastException unless the game is a BonusBox. Its Letter later
            // picks the revealed multiplier frame.
            _BonusBox = (BonusBox)game;
            _MenuButton = new LabelButton(new CCLabel(" MENU ", "Arial", 20, CCLabelFormat.SystemFont), ThemeManager.Map("PurpleButton"));
            _MenuButton.Name = "Menu";
            // One third of the screen width, e.g. 720 gives 240.
            _MenuButton.SetWidth((float)ScreenConfig.Width / 3f);
        }

        /// <summary>
        /// Pressed shows the "Down" frame, while clicked and released restore the normal frame.
        /// resize runs after each swap so the button follows the new frame.
        /// </summary>
        public void setMenuButtonDefaultBehaviour(){
            _MenuButton.SetPressedAction(new CCCallFunc(() =>
            {
                _MenuButton.SetSpriteFrame(ThemeManager.Map("PurpleButton/Down"));
                _MenuButton.resize();
            }));
            _MenuButton.SetClickedAction(new CCCallFunc(() =>
            {
                _MenuButton.SetSpriteFrame(ThemeManager.Map("PurpleButton"));
                _MenuButton.resize();
            }));
            _MenuButton.SetReleasedAction(new CCCallFunc(() => {
                _MenuButton.SetSpriteFrame(ThemeManager.Map("PurpleButton"));
                _MenuButton.resize();
            }));
        }
        public override void Auto() { }

        /// <summary>
        /// Passes the touch on as if it landed on the submarine's base, so tapping the target area
        /// works like tapping the submarine.
        /// </summary>
        public void onSpriteTouchBegin(ASprite sprite, CCTouch touch, CCEvent touchEvent){
            if(IntroDialogClosed){
                if (sprite == _TargetIndicator || sprite == _MultiplierBox || sprite == _Multiplier){
                    _Submarine.onSpriteTouchBegin(_Submarine.SubmarineBase, touch, touchEvent);
                }
            }
        }

        public void onAfterSpriteTouchEnded(ASprite sprite, CCTouch touch, CCEvent touchEvent){
            if(IntroDialogClosed){
                if (sprite == _TargetIndicator || sprite == _MultiplierBox || sprite == _Multiplier){
                    _Submarine.onAfterSpriteTouchEnded(_Submarine.SubmarineBase, touch, touchEvent);
                }
            }
        }

        /// <summary>
        /// The order matters: initializeElements must create the sprites before any of them are
        /// sized or placed, and initMultBox needs _Multiplier to exist.
        /// </summary>
        public override void Draw() {
            base.Draw();

            VerticalLayout _Layout = new VerticalLayout();
            _Layout.HorizontalAlignment = FlowLayoutAlignment.Center;

            setMenuButtonDefaultBehaviour();
            initializeElements();
            _Layout.Push(_TitleBox);

            _WinningsComponent.Draw();
            // The stored height is cut to a quarter of the drawn height, so the layout leaves less
            // room than the panel draws, e.g. 400 becomes 100. ZOrder 5 keeps it above overlapping
            // siblings of lower order.
            _WinningsComponent.ContentSize = new CCSize(_WinningsComponent.ScaledContentSize.Width, _WinningsComponent.ScaledContentSize.Height / 4);
            _Layout.Push(_WinningsComponent);
            _WinningsComponent.ZOrder = 5;
            ASprite spacer = new ASprite("", false);
            // A gap of 1/32 of the full screen height, e.g. 1280 gives 40.
            spacer.ContentSize = new CCSize(0, (float)(ScreenConfig.FullHeight / 32d));
            _Layout.Push(spacer);
            spacer.SetEnabled(false);
            // Matching the box's scaled size lets the box cover the revealed multiplier exactly.
            _RevealedMultiplier.SetHeight(_MultiplierBox.ScaledContentSize.Height);
            _RevealedMultiplier.SetWidth(_MultiplierBox.ScaledContentSize.Width);
            _Layout.Push(_RevealedMultiplier);

            // Counting pushes from zero, cell 3 holds _RevealedMultiplier, so the box, the cycling
            // multiplier and the target are stacked onto it.
            _Layout.AddToCell(3, _MultiplierBox, 1);
            _MultiplierBox.Position = _RevealedMultiplier.CenterPoint(true);
            // Raises the box by a quarter of its scaled height, e.g. a 200-high texture at scale
            // 0.45 is 90 tall and moves up 22.5.
            _MultiplierBox.PositionY = _MultiplierBox.PositionY + _MultiplierBox.ContentSize.Height * _MultiplierBox.ScaleY * 0.25f;
            _RevealedMultiplier.Position = _MultiplierBox.CenterPoint(true);
            // The same quarter-height lift applies, minus 94. The explosion sprite in the
            // MissileFire callback uses the same 94 below the box, so the explosion lands where
            // this multiplier appears.
            _RevealedMultiplier.PositionY = _RevealedMultiplier.PositionY + _MultiplierBox.ContentSize.Height * _MultiplierBox.ScaleY * 0.25f - 94;

            _Layout.AddToCell(3, _Multiplier, 3);
            _Multiplier.ContentSize = new CCSize(0,0);
            _Multiplier.Position = _MultiplierBox.CenterPoint(true);

            _Layout.AddToCell(3, _TargetIndicator, 50);
            // The TargetZoom is built with the target sprite and not kept.
            new TargetZoom(_TargetIndicator);
            _TargetIndicator.Position = _MultiplierBox.CenterPoint(true);
            ASprite spacer2 = new ASprite("", false);
            spacer2.ContentSize = new CCSize(0, (float)(ScreenConfig.FullHeight * .3));
            _Layout.Push(spacer2);
            spacer2.SetEnabled(false);
            _Layout.Push(_MenuButton);

            // Aligns all four stacked sprites on one x, a third of the menu button's width right
            // of its position, e.g. x 100 with width 240 gives 180.
            float coordinateX = _MenuButton.PositionX + _MenuButton.ScaledContentSize.Width / 3;
            _RevealedMultiplier.PositionX = coordinateX;
            _MultiplierBox.PositionX = coordinateX;
            _Multiplier.PositionX = coordinateX;
            _TargetIndicator.PositionX = coordinateX;

            Layout = _Layout;
            // The submarine is added as a plain child rather than pushed, so the layout does not
            // place it. It starts 0.6 of its width left of the origin and 1.3 of its height below
            // the box's world y. ZOrder 10 draws it above the winnings panel.
            Layout.AddChild(_Submarine);
            _Submarine.PositionX = -1 * (_Submarine.ContentSize.Width * 0.6f);
            _Submarine.PositionY = _MultiplierBox.PositionWorldspace.Y - _Submarine.ContentSize.Height * 1.3f;
            _Submarine.ZOrder = 10;

            initMultBox();
            
            // The dialog shows while the cached flag is true, with true passed in for the first
            // run. It stays until Continue is pressed with the checkbox ticked, which stores
            // false.
            if(Resolver.Resolve<ICachingService>().Get<bool>("ShowInstructions", true)){
                initBonusRoundDialog();
                return;
            }
            
            // This entry move toward 40% of the full width is not subscribed, so its end does not
            // reach onAnimationFinish.
            new SubmarineEscapesAnimation(_Submarine, new CCPoint((float)(ScreenConfig.FullWidth * 0.4f), _Submarine.PositionY), false);
            _Submarine.Go = true;    
            IntroDialogClosed = true;
        }

        /// <summary>
        /// Builds a modal overlay from a title, the rules label, a checkbox and a Continue button,
        /// in a CCLayer added to Scene2. Continue saves the checkbox choice, removes that layer and
        /// resumes the parent's listeners. It then starts the submarine the same way as Draw's
        /// no-dialog path.
        /// </summary>
        public void initBonusRoundDialog(){
            var dialog = new ButtonDialog();
            dialog.InitDialog();

            CCLabel instructions = new CCLabel(" How to Play ", "Arial", 40, CCLabelFormat.SystemFont);
            instructions.Color = new CCColor3B(0,0,0);
            dialog.Push(instructions);

            CCLabel label = generateHowToPlayLabel();
            label.Color = new CCColor3B(0,0,0);
            dialog.Push(label);
            label.PositionY += 15;
                        
            ButtonSprite doNotShowAgain;
            doNotShowAgain = createQuestionButton("Do not show this message again");
            dialog.AddChild(doNotShowAgain, 0);
            doNotShowAgain.PositionY -= doNotShowAgain.ScaledContentSize.Height;
            doNotShowAgain.PositionX -= 170;

            var exit = new LabelButton(new CCLabel(" Continue ", "Arial", 23, CCLabelFormat.SystemFont), "BlankButton");
            exit.Scale = 0.5f;
            exit.SetPressedAction(new CCCallFunc(() => {
                // Tag 1 means the checkbox is ticked; see createQuestionButton.
                if(doNotShowAgain.Tag == 1){
                    Resolver.Resolve<ICachingService>().Set("ShowInstructions", false);
                }
                dialog.Visible = false;
                // The dialog's parent is the CCLayer created below, so this removes the whole
                // overlay.
                dialog.Parent.RemoveFromParent(true);
                this.Parent.ResumeListeners(true);
                IntroDialogClosed = true;

                new SubmarineEscapesAnimation(_Submarine, new CCPoint((float)(ScreenConfig.FullWidth * 0.4f), _Submarine.PositionY), false);
                _Submarine.Go = true;    
            }));
            dialog.Push(exit);

            dialog.AddBackground();
            // Centres the dialog at the scene's MIDDLE point.
            dialog.Position = ((GameScene)Scene2).Points[AGameScene.Point.MIDDLE];

            CCLayer layer = new CCLayer();
            layer.AddChild(dialog);
            
            ((GameScene)Scene2).AddLayer(layer);
        }

        /// <summary>
        /// Builds a checkbox button with a label to its right, using Tag as its state: 0 is
        /// unticked and 1 is ticked. Its content size is 3% of the texture size.
        /// </summary>
        public ButtonSprite createQuestionButton(string message){
            ButtonSprite result = new ButtonSprite("empty-checkbox");
            result.ContentSize = new CCSize(result.ScaledContentSize.Width * 0.03f, result.ScaledContentSize.Height * 0.03f);
            result.Tag = 0;

            CCLabel label = new CCLabel(message, "Arial", 23, CCLabelFormat.SystemFont);
            label.Color = new CCColor3B(0,0,0);
            result.AddChild(label);
            label.PositionY += result.ScaledContentSize.Height / 2;
            label.PositionX = result.PositionX + label.ScaledContentSize.Width * 0.65f;

            result.SetPressedAction(new CCCallFunc(() => {
                // The size is captured before the frame swap and put back after, so toggling never
                // changes the checkbox size.
                var size = result.ScaledContentSize;
                if(result.Tag == 0){
                    result.SetSpriteFrame(ThemeManager.Map("full-checkbox"));
                    result.ContentSize = size;
                    result.Tag = 1;
                    return;
                }
                
                result.SetSpriteFrame(ThemeManager.Map("empty-checkbox"));
                result.ContentSize = size;
                result.Tag = 0;
                return;
            }));

            return result;
        }

        public CCLabel generateHowToPlayLabel(){
            string rules = " \n\nSelect the target or submarine then\n release to reveal your multiplier!\n\n";
            return new CCLabel(rules, "Arial", 25, CCLabelFormat.SystemFont);
        }
        
        /// <summary>
        /// Cycles seven frames (1, 2, 3, 5, 10, 20, 50) every 0.1 s forever, one loop per 0.7 s.
        /// The MissileFire callback stops it.
        /// </summary>
        public void initMultBox() {
            List<CCSpriteFrame> frames = new List<CCSpriteFrame>();
            CCSpriteFrame one = new CCSpriteFrame();
            one = CCSpriteFrameCache.SharedSpriteFrameCache[ThemeManager.getInstance().getTheme().Map("bonus/multipliers/1A")];
            frames.Add(one);
            CCSpriteFrame two = new CCSpriteFrame();
            two = CCSpriteFrameCache.SharedSpriteFrameCache[ThemeManager.getInstance().getTheme().Map("bonus/multipliers/2A")];
            frames.Add(two);
            CCSpriteFrame three = new CCSpriteFrame();
            three = CCSpriteFrameCache.SharedSpriteFrameCache[ThemeManager.getInstance().getTheme().Map("bonus/multipliers/3A")];
            frames.Add(three);
            CCSpriteFrame five = new CCSpriteFrame();
            five = CCSpriteFrameCache.SharedSpriteFrameCache[ThemeManager.getInstance().getTheme().Map("bonus/multipliers/5A")];
            frames.Add(five);
            CCSpriteFrame ten = new CCSpriteFrame();
            ten = CCSpriteFrameCache.SharedSpriteFrameCache[ThemeManager.getInstance().getTheme().Map("bonus/multipliers/10A")];
            frames.Add(ten);
            CCSpriteFrame twenty = new CCSpriteFrame();
            twenty = CCSpriteFrameCache.SharedSpriteFrameCache[ThemeManager.getInstance().getTheme().Map("bonus/multipliers/20A")];
            frames.Add(twenty);
            CCSpriteFrame fifty = new CCSpriteFrame();
            fifty = CCSpriteFrameCache.SharedSpriteFrameCache[ThemeManager.getInstance().getTheme().Map("bonus/multipliers/50A")];
            frames.Add(fifty);

            CCAnimation animation = new CCAnimation(frames, .1f);
            CCAnimate animate = new CCAnimate(animation);
            _Multiplier.RunAction(new CCRepeatForever(animate));
        }

        public void initializeElements() {
            _WinningsComponent = getWinningComponent();

            _TitleBox = new ASprite("bonus/titleboard", false);
            // Fits the title to 95% of the screen width, e.g. 720 wide with an 800-wide texture
            // gives scale 0.855.
            _TitleBox.Scale = (float)ScreenConfig.Width * 0.95f / _TitleBox.ContentSize.Width;
            _TitleBox.SetEnabled(false);
            _Submarine = new Submarine();
            _Submarine.Subscribe(this);

            _MultiplierBox = new ASprite("bonus/box/blank", false);
            // Subscribing routes this sprite's touches to onSpriteTouchBegin and
            // onAfterSpriteTouchEnded.
            _MultiplierBox.Subscribe(this);
            _MultiplierBox.Scale = 0.45f;

            _TargetIndicator = new ASprite("bonus/target", false);
            _TargetIndicator.Subscribe(this);
            _TargetIndicator.Scale = 0.45f;
            _TargetIndicator.ZOrder = 10;
            calculateTrueMultiplier();

            _Multiplier = new ASprite("bonus/multipliers/1A", false);
            _Multiplier.Subscribe(this);
            _Multiplier.Scale = 0.5f;
        }

        /// <summary>
        /// Reads Scene2's Chunked outcome map into the panel's five strings. The base is an
        /// optional base_prefix plus base_value, e.g. "$" and "5" give "$5". The total gains a
        /// leading "$" for a Coupon or coupon prize_type. A missing key falls back to a fixed
        /// letter, or to an empty string for the instant amount.
        /// </summary>
        public WinningsComponent getWinningComponent() {
            var outcome = ((GameScene)Scene2).Chunked;

            string x;
            if (outcome.ContainsKey("base_value")) {
                x = "";
                if (outcome.ContainsKey("base_prefix") && outcome["base_prefix"] != null) {
                    x = outcome["base_prefix"];
                }
                x += outcome["base_value"];
            }

            else {
                x = "A";
            }

            string delta;
            if (outcome.ContainsKey("multiplier")) {
                delta = outcome["multiplier"];
            }

            else {
                delta = "B";
            }

            string w;
            if (outcome.ContainsKey("instant_amount")) {
                w = "";
                // An amount of exactly "0" leaves w empty, the same as a missing key.
                if (outcome["instant_amount"] != "0") {
                    if (outcome.ContainsKey("instant_prefix") && outcome["instant_prefix"] != null) {
                        w = outcome["instant_prefix"];
                    }
                    w += outcome["instant_amount"];
                }
            }

            else {
                w = "";
            }

            string t;
            if (outcome.ContainsKey("outcome_total")) {
                t = outcome["outcome_total"];
            }

            else {
                t = "D";
            }
            string z;
            if (outcome.ContainsKey("prize_type")) {
                z = outcome["prize_type"];
                if (z.Equals("Coupon") || z.Equals("coupon"))
                {
                    t = "$" + t;
                }
            }

            else
            {
                z = "D";
            }

            WinningsComponent Winnings = new WinningsComponent(x, delta, w, t, z);
            return Winnings;
        }
        /// <summary>
        /// Maps the game's Letter, in either case, to a "B" frame: A to F give 1, 2, 3, 5, 10 and
        /// 50. The 0.4 scale is replaced in Draw when the sprite is sized to the box.
        /// </summary>
        public void calculateTrueMultiplier() {
            _RevealedMultiplier = new ASprite();
            _RevealedMultiplier.Scale = 0.4f;
           switch (_BonusBox.Letter) {
                    case 'A':
                    case 'a':
                        _RevealedMultiplier.SetSpriteFrame(ThemeManager.Map("bonus/multipliers/1B"));
                        break;
                    case 'B':
                    case 'b':
                        _RevealedMultiplier.SetSpriteFrame(ThemeManager.Map("bonus/multipliers/2B"));
                        break;
                    case 'C':
                    case 'c':
                        _RevealedMultiplier.SetSpriteFrame(ThemeManager.Map("bonus/multipliers/3B"));
                        break;
                    case 'D':
                    case 'd':
                        _RevealedMultiplier.SetSpriteFrame(ThemeManager.Map("bonus/multipliers/5B"));
                        break;
                    case 'E':
                    case 'e':
                        _RevealedMultiplier.SetSpriteFrame(ThemeManager.Map("bonus/multipliers/10B"));
                        break;
                    case 'F':
                    case 'f':
                        _RevealedMultiplier.SetSpriteFrame(ThemeManager.Map("bonus/multipliers/50B"));
                        break;
                } 
        }

        //Submarine Taps
        public void SubTapped(Submarine subSprite, int speedLevel) {
            // Aims the missile 35% of the box's scaled width right of the box and half its height
            // above it, e.g. box at (300, 500) and 90 by 90 gives (331.5, 545), with y truncated
            // to int. Subscribing routes the hit to the MissileFire callback.
            subSprite.Missile.Visible = true;
            new MissileFire(subSprite.Missile, new CCPoint(_MultiplierBox.PositionX + _MultiplierBox.ScaledContentSize.Width * .35f, 
                (int)(_MultiplierBox.PositionY + _MultiplierBox.ScaledContentSize.Height* 0.5f)), 
            speedLevel).Subscribe(this);
        }

        //Box Explodes
        public void onAnimationFinish(BoxExplosionAnimation animation, ASprite target) {
            // animation.Target is the explosion sprite added on the missile hit. The submarine
            // then leaves to one width past the right edge, and this escape is subscribed so its
            // end reaches the handler below.
            animation.Target.Visible = false;
            Revealed = true;
            _WinningsComponent.RevealMultiplier();
            new SubmarineEscapesAnimation(_Submarine, new CCPoint((float)ScreenConfig.FullWidth + _Submarine.ContentSize.Width, _Submarine.PositionY), true).Subscribe(this);
        }
         
        //Missile Hits the Box
        public void onAnimationFinish(MissileFire animation, ASprite target) {
            // Stops the cycling and hides the multiplier, target and box, which uncovers
            // _RevealedMultiplier. The explosion sprite is added to the box's parent so it shares
            // the box's coordinate space.
            _Multiplier.Visible = false;
            _TargetIndicator.Visible = false;
            _Multiplier.StopAllActions();
            ASprite t = new ASprite(ThemeManager.Map("bonus/explosion/frame0"), false);
            t.Scale = 0.5f;
            t.PositionX = _MultiplierBox.PositionX;
            t.PositionY = _MultiplierBox.PositionY - 94;
            _MultiplierBox.Parent.AddChild(t);
            _MultiplierBox.Visible = false;
            new BoxExplosionAnimation(t).Subscribe(this);
            _Submarine.Missile.Visible = false;
        }

        public void onAnimationFinish(SubmarineEscapesAnimation animation, ASprite target) {
            // Only the exit move, started after the reveal, is subscribed. The menu button's
            // listeners are paused once the result is announced.
            if (Revealed) {
                Monitor<object>.getInstance().dispatch(this, "onMultiplierAppeared");
                _MenuButton.PauseListeners(true);
            }
        }

        public void onButtonRelease(ButtonSprite sprite) {
            sprite.Equals(_MenuButton);
        }
    }

}
