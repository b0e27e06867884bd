/*
 * Turns a Prize into the bindable text of an instant-ticket discount coupon: a value line plus two
 * code strings cut from the prize's HumandReadable string. All fields are set once in the
 * constructor, and Prize has a private setter. IsValid is false, and Code1 and Code2 stay null,
 * when the prize is missing, its Value is null or 0, or its code is shorter than 25 characters.
 */
using System;

using SOLRANEX.Core.Services.Entries;
using SOLRANEX.Forms.MVVM.ViewModels;

namespace DorreVel.Shared.ViewModels
{
    public class CouponViewModel : ViewModel
    {
        public CouponViewModel(Prize prize)
        {
            this.Prize = prize;
            this.IsValid = true;

            if (this.Prize != null)
            {
                // A null Value is formatted as 0, giving "$0 Off your total Instant Ticket
                // Purchase".
                this.Value = string.Format("${0} Off your total Instant Ticket Purchase", this.Prize.Value ?? 0);
                var hr = this.Prize.HumandReadable ?? string.Empty;
                if (this.Prize.Value == null || this.Prize.Value == 0 || hr.Length < 25)
                {
                    this.IsValid = false;
                }
                else
                {
                    hr = hr.PadRight(25, '#');

                    // Slices the first 25 characters, and any later characters are not shown. For
                    // "ABCDEFGHIJKLMNOPQRSTUVWXY", Code1 is "ABCDEFGHIJKLMNOP-QRS" and Code2 is
                    // "UVWXY". The character at index 19 ("T") appears in neither code.
                    this.Code1 = hr.Substring(0, 16) + "-" + hr.Substring(16, 3);
                    this.Code2 = hr.Substring(20, 5);
                }
            }
            else
            {
                this.IsValid = false;
            }
        }

        #region Value

        string _Value;

        public const string ValuePropertyName = "Value";

        public string Value
        {
            get => this._Value;
            set => base.SetProperty(ref this._Value, value, ValuePropertyName);
        }

        #endregion

        #region Code1

        string _Code1;

        public const string Code1PropertyName = "Code1";

        public string Code1
        {
            get => this._Code1;
            set => base.SetProperty(ref this._Code1, value, Code1PropertyName);
        }

        #endregion

        #region Code2

        string _Code2;

        public const string Code2PropertyName = "Code2";

        public string Code2
        {
            get => this._Code2;
            set => base.SetProperty(ref this._Code2, value, Code2PropertyName);
        }

        #endregion

        #region IsValid

        Boolean _IsValid;

        public const string IsValidPropertyName = "IsValid";
        public Boolean IsValid
        {
            get => this._IsValid;
            set => base.SetProperty(ref this._IsValid, value, IsValidPropertyName);
        }

        #endregion

        #region Prize

        Prize _Prize;

        public const string PrizePropertyName = "Prize";

        public Prize Prize
        {
            get => this._Prize;
            private set => base.SetProperty(ref this._Prize, value, PrizePropertyName);
        }

        #endregion
    }
}
