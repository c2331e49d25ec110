/*
 * Represents large game quantities as a double mantissa times a power of ten kept in a separate
 * int exponent. Every constructor ends in Check, and every operator returns a new instance built
 * through a constructor, so results are always renormalized and operands are never changed.
 * Display uses thousand-step suffixes (K, M, B, T, then paired letters). ToSaveString writes a
 * digit string that the string constructor can parse back.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace TapOrcUtility
{
    public class TapOrcNumber
    {
        /// <summary>
        /// Mantissa; after Check its magnitude is in [1, 10), or it is exactly zero.
        /// </summary>
        private double mNumber;
        /// <summary>
        /// Decimal exponent; Check never leaves it negative.
        /// </summary>
        private int mE;

        /// <summary>
        /// Indexed by mE / 3. It has 31 entries, so suffixes cover exponents up to 92 and larger
        /// values fall back to E notation.
        /// </summary>
        private static string[] sSuffix = 
        { 
            string.Empty, 
            "K", 
            "M", 
            "B", 
            "T", 
            "aa", 
            "bb", 
            "cc", 
            "dd", 
            "ee", 
            "ff", 
            "gg", 
            "hh", 
            "ii", 
            "jj", 
            "kk", 
            "ll", 
            "mm", 
            "nn", 
            "oo", 
            "pp", 
            "qq", 
            "rr", 
            "ss", 
            "tt", 
            "uu", 
            "vv", 
            "ww", 
            "xx", 
            "yy", 
            "zz" 
        };

        public TapOrcNumber()
        {
            mNumber = 0.0;
            mE = 0;

            Check();
        }

        public TapOrcNumber(double number)
        {
            mNumber = number;
            mE = 0;

            Check();
        }

        public TapOrcNumber(long number)
        {
            mNumber = number;
            mE = 0;

            Check();
        }

        public TapOrcNumber(double number, int e)
        {
            mNumber = number;
            mE = e;

            Check();
        }

        /// <summary>
        /// Only all-digit strings are parsed. For example "12345" gives mE 4 and mantissa 1.2345.
        /// Anything else, including an empty string or a leading sign, leaves the value zero.
        /// </summary>
        public TapOrcNumber(string number)
        {
            if (Regex.IsMatch(number, @"^\d+$"))
            {
                mE = number.Length - 1;
                number = number.Insert(1, ".");
                mNumber = double.Parse(number, System.Globalization.CultureInfo.InvariantCulture);
            }

            Check();
        }

        public float ToFloat()
        {
            // Past float range the cast yields infinity.
            return (float)(mNumber * Math.Pow(10, mE));
        }

        /// <summary>
        /// Shifts whole powers of ten from the mantissa into the exponent. For example, mantissa
        /// 2500 with mE 1 gives num 3, so the result is 2.5 with mE 4.
        /// </summary>
        private void Check()
        {
            if(mNumber == 0.0)
            {
                mE = 0;
            }
            else
            {
                int num = 0;
                try
                {
                    num = Convert.ToInt32(Math.Floor(Math.Log10(Math.Abs(mNumber))));
                }
                catch (Exception e)
                {
                    // NaN or infinite mantissas make the conversion throw. That is logged and num
                    // stays 0, leaving the value unnormalized.
                    Debug.LogError(e.ToString());
                }

                mE += num;
                mNumber = mNumber / Math.Pow(10, num);
            }

            // Magnitudes below 1 become zero. For example, 0.5 normalizes to 5 with mE -1 and is
            // then cleared.
            if (mE < 0)
            {
                mE = 0;
                mNumber = 0.0;
            }
        }

        public override string ToString()
        {
            return DisplayString();
        }

        /// <summary>
        /// Emits mE + 1 digits by peeling the mantissa one digit at a time in decimal, which avoids
        /// binary drift. The sign is dropped. For example, 2.5 with mE 2 gives "250".
        /// </summary>
        public string ToSaveString()
        {
            string numStr = string.Empty;
            int i = mE;
            decimal num = (decimal)Math.Abs(mNumber);
            while (i >= 0)
            {
                // Min(9, …) keeps a digit from reaching 10 if rounding pushes the remainder up to
                // 10.
                int digit = Math.Min(9, (int)Math.Floor(num));
                num -= digit;
                num *= 10;
                numStr += digit.ToString();

                --i;
            }

            return numStr;
        }

        private string DisplayString()
        {
            if(mE < 0)
            {
                return "TapOrcNumber Error!";
            }

            if (mE / 3 < sSuffix.Length)
            {
                string format = "0.00";
                // Below a thousand the value is shown as a whole number, so 4.56 with mE 0 shows
                // "5".
                if (mE < 3)
                {
                    format = "0";
                }
                // Scales by the leftover exponent within the thousand-group. For example, 1.2345
                // with mE 4 becomes 12.345, shown as "12.35K".
                return (mNumber * Mathf.Pow(10, mE % 3)).ToString(format) + sSuffix[mE / 3];
            }
            else
            {
                return mNumber.ToString("0.00") + "E" + mE.ToString();
            }            
        }

        /// <summary>
        /// Uses square-and-multiply recursion, so the depth is about log2(n). For example, n = 5
        /// squares i^2 to get i^4 and then multiplies by i. A negative n returns zero.
        /// </summary>
        public static TapOrcNumber TapOrcPow(TapOrcNumber i, int n)
        {
            if(n < 0)
            {
                return new TapOrcNumber(0);
            }

            if(n == 0)
            {
                return new TapOrcNumber(1);
            }

            TapOrcNumber ret;

            if(n % 2 == 0)
            {
                ret = TapOrcPow(i, n / 2);
                ret *= ret;
            }
            else
            {
                ret = TapOrcPow(i, n / 2);
                // Evaluates as ret * (ret * i), which adds the odd factor.
                ret *= ret * i;
            }

            return ret;
        }

        /// <summary>
        /// Computes a^(b/c) by splitting it into an integer power and a fractional root. For
        /// example, a = 2, b = 7, c = 2 gives p 3 and q 1, so 8 × 2^0.5 ≈ 11.31. A c of 0 throws
        /// DivideByZeroException.
        /// </summary>
        public static TapOrcNumber TapOrcPow(int a, int b, int c)
        {
            int p = b / c;
            int q = b % c;

            TapOrcNumber t1 = TapOrcNumber.TapOrcPow(new TapOrcNumber(a), p);
            TapOrcNumber t2 = new TapOrcNumber(Math.Pow(a, q * 1.0 / c));

            return t1 * t2;
        }

        public static TapOrcNumber operator+(TapOrcNumber left, TapOrcNumber right)
        {
            // Aligns to the larger exponent by scaling the smaller operand down. For example,
            // 1.5e3 + 2e1 becomes 1.5 + 0.02, giving 1.52e3.
            if(left.mE >= right.mE)
            {
                return new TapOrcNumber(left.mNumber + right.mNumber / Mathf.Pow(10, left.mE - right.mE), left.mE);
            }
            else
            {
                // Swaps the operands so the larger exponent is always on the left; addition is
                // commutative.
                return right + left;
            }
        }

        public static TapOrcNumber operator -(TapOrcNumber left, TapOrcNumber right)
        {
            // Subtraction adds the negated mantissa.
            return left + new TapOrcNumber(-right.mNumber, right.mE);
        }

        public static TapOrcNumber operator *(TapOrcNumber left, TapOrcNumber right)
        {
            // Multiplies mantissas and adds exponents. For example, 5e2 × 4e1 gives 20 with
            // exponent 3, which Check turns into 2e4.
            return new TapOrcNumber(left.mNumber * right.mNumber, left.mE + right.mE);
        }

        public static TapOrcNumber operator /(TapOrcNumber left, TapOrcNumber right)
        {
            // A mantissa ratio below 1, such as 2/4, is shifted down one exponent by Check. A
            // result under 1 becomes zero.
            return new TapOrcNumber(left.mNumber / right.mNumber, left.mE - right.mE);
        }

        /// <summary>
        /// All comparisons test the sign of the difference's mantissa. Differences smaller than 1
        /// clamp to zero in Check, so such values compare as equal.
        /// </summary>
        public static bool operator < (TapOrcNumber left, TapOrcNumber right)
        {
            TapOrcNumber tmp = left - right;
            return tmp.mNumber < 0;
        }

        public static bool operator <= (TapOrcNumber left, TapOrcNumber right)
        {
            TapOrcNumber tmp = left - right;
            return tmp.mNumber <= 0;
        }
        
        public static bool operator > (TapOrcNumber left, TapOrcNumber right)
        {
            TapOrcNumber tmp = left - right;
            return tmp.mNumber > 0;
        }

        public static bool operator >= (TapOrcNumber left, TapOrcNumber right)
        {
            TapOrcNumber tmp = left - right;
            return tmp.mNumber >= 0;
        }

        public static bool operator == (TapOrcNumber left, TapOrcNumber right)
        {
            TapOrcNumber tmp = left - right;
            // The mantissa is either zero or at least 1 in magnitude, so the 1e-30 tolerance acts
            // as an exact zero test.
            return Math.Abs(tmp.mNumber) <= 1.0e-30;
        }

        public static bool operator != (TapOrcNumber left, TapOrcNumber right)
        {
            TapOrcNumber tmp = left - right;
            return Math.Abs(tmp.mNumber) > 1.0e-30;
        }

        public static implicit operator TapOrcNumber(int n)
        {
            // Routes through the long constructor, so plain ints can be mixed into the arithmetic
            // operators.
            return new TapOrcNumber((long)n);
        }
    }
}
