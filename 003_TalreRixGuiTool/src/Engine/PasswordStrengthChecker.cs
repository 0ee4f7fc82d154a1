/*
 * Rates a password from very weak to very strong. Points are added for length and for each kind of
 * character and taken away for weak patterns, then the total is clamped to 0..100 and mapped onto
 * five bands of 20 points each. Verify does its counting in one pass over the characters, then
 * runs two scans for three-character sequences of letters or digits, then applies the scoring
 * rules. strReverse only builds the reversed sequences for those scans.
 */
using System;
using System.Collections;

namespace TalreRix.GuiTool.Engine
{
	public class PasswordStrengthChecker
	{
		/// <summary>
		/// Throws NullReferenceException for a null pwd; an empty string scores 0 and yields
		/// VeryWeak.
		/// </summary>
		public static PasswordStrength Verify(string pwd)
		{
			//Judgement factor
			int nScore=0;
			int nLength=0,nAlphaUC=0,nAlphaLC=0,nNumber=0,nSymbol=0,nMidChar=0;
			int nRequirements=1;
			Hashtable htRepeatedChar=new Hashtable();
			int nRepeatedCharDecCount=1;
			int nConsecAlphaUC=0,nConsecAlphaLC=0,nConsecNumber=0;
			int nSeqAlpha=0,nSeqNumber=0;
			string strAlphas="abcdefghijklmnopqrstuvwxyz";
			string strNumerics="01234567890";
			// Kind of the previous character (1 upper, 2 lower, 3 digit, 0 symbol or start), used
			// to count runs of the same kind.
			int nTmpCharType=0;

			//Password Length
			nLength=pwd.Length;
			//Alphabetic Characters: Uppercase & Lowercase
			foreach(char c in pwd.ToCharArray())
			{
				//Numeric Character
				if(Char.IsDigit(c))
				{
					nNumber++;
					//Consecutive Numeric Count
					if(nTmpCharType==3)
					{
						nConsecNumber++;
					}
					nTmpCharType=3;				
				}
	
				//Alphabetic Character (Uppercase)
				if(Char.IsUpper(c))
				{
					nAlphaUC++;
					//Consecutive Uppercase Letters Count
					if(nTmpCharType==1)
					{
						nConsecAlphaUC++;
					}
					nTmpCharType=1;
				}
	
				//Alphabetic Character (Lowercase)
				if(Char.IsLower(c))
				{
					nAlphaLC++;
					//Consecutive Lowercase Letters Count
					if(nTmpCharType==2)
					{
						nConsecAlphaLC++;
					}
					nTmpCharType=2;
				}
			
				//Symbol
				if(Char.IsSymbol(c)||Char.IsPunctuation(c))
				{
					nSymbol++;
					nTmpCharType=0;
				}
				//Alphabetic Character
				if(Char.IsLetter(c))
				{						
					//Repeat Character Check
					if(htRepeatedChar.Contains(char.ToLower(c)))
					{
						// Counts letters seen before, ignoring case, on top of the starting value
						// 1. In "aab" the second a raises it to 2, and with fewer than 8
						// characters the score then loses 2*(2-1)=2.
						nRepeatedCharDecCount++;
					}
					else 
					{
						htRepeatedChar.Add(char.ToLower(c),0);
					}
			
					if(nRequirements>1)
					{
						nMidChar=nRequirements-1;
					}
				}
				
				//Requirements
				if(nAlphaUC>0||nAlphaLC>0)
				{
					// nRequirements grows by one for each digit or Char.IsSymbol character after
					// the first letter, and nMidChar takes that value minus one whenever a later
					// letter is read.
					if(Char.IsDigit(c) || Char.IsSymbol(c))
					{
						nRequirements++;
					}
				}
			}
			
			//Sequential Alpha Characters Check
			int nAlphasLen = strAlphas.Length-3;
			for(int s=0;s<nAlphasLen;s++)
			{
				string sFwd=strAlphas.Substring(s,3);
				string sRev=strReverse(sFwd);
				// Each alphabet window the loop visits counts once if it appears, forward or
				// reversed, anywhere in the lowercased password, however often it occurs.
				if(pwd.ToLower().IndexOf(sFwd)!=-1||pwd.ToLower().IndexOf(sRev)!=-1)
				{
					nSeqAlpha++;
				}
			}
			//Sequential Numeric Check
			int nNumberLen = strNumerics.Length-3;
			for(int s=0;s<nNumberLen;s++)
			{
				string sFwd=strNumerics.Substring(s,3);
				string sRev=strReverse(sFwd);
				if(pwd.ToLower().IndexOf(sFwd)!=-1||pwd.ToLower().IndexOf(sRev)!=-1)
				{
					nSeqNumber++;
				}
			}

			//Bonus
			//Alphabetic
			nScore=nLength*4;
			if(nAlphaUC>0)
			{
				nScore=nScore+((nLength-nAlphaUC)*2);
			}
			if(nAlphaLC>0)
			{
				nScore=nScore+((nLength-nAlphaLC)*2);
			}
			//Numbric
			nScore=nScore+(nNumber*4);
			//Symbol
			nScore=nScore+(nSymbol*6);
			//Middle Letters or Numbers
			nScore=nScore+(nMidChar*2);
			
			//Requirements 
			int nRequirementsMet=0;
			if(nLength>=8)
			{
				nRequirementsMet++;
			}
			if(nAlphaUC>0)
			{
				nRequirementsMet++;
			}
			if(nAlphaLC>0)
			{
				nRequirementsMet++;
			}
			if(nNumber>0)
			{
				nRequirementsMet++;
			}
			if(nSymbol>0)
			{
				nRequirementsMet++;
			}
			// The bonus needs at least four of the five criteria: length of 8 or more, uppercase,
			// lowercase, digit and symbol.
			if(nRequirementsMet>3)
			{//If requirements are OK, add bonus points
				int nRequirementsBonus = nRequirementsMet*2;
				nScore=nScore+nRequirementsBonus;
			}

			//Subtractions	
			//Letters only
			if(nNumber==0&&nSymbol==0)
			{
				nScore=nScore-nLength;
			}	
			//Numbers only
			if(nNumber==nLength)
			{
				nScore=nScore-nLength;
			}
			//Repeat Character(Case Insensitive)
			if(nRepeatedCharDecCount>1)
			{
				if(nLength>=8)
				{
					nScore-=nRepeatedCharDecCount*2;
				}
				else
				{
					nScore-=nRepeatedCharDecCount*(nRepeatedCharDecCount-1);
				}
			}
			//Consecutive Uppercase Letters
			nScore=nScore-(nConsecAlphaUC*2);
			//Consecutive Lowercase Letters
			nScore=nScore-(nConsecAlphaLC*2);
			//Consecutive Numbers
			nScore=nScore-(nConsecNumber*2);
			//Sequential Alpha Letters
			nScore=nScore-(nSeqAlpha*3);
			//Sequential Numbers
			nScore=nScore-(nSeqNumber*3);

			//Normalize Score
			if(nScore>100)
			{
				nScore=100;
			}else if(nScore<0)
			{
				nScore=0;
			}

			//Strength
			if(nScore>=0&&nScore<20)
			{
				return PasswordStrength.VeryWeak;
			}
			else if(nScore>=20&&nScore<40)
			{
				return PasswordStrength.Weak;
			}
			else if(nScore>=40&&nScore<60)
			{
				return PasswordStrength.Good;
			}
			else if(nScore>=60&&nScore<80)
			{
				return PasswordStrength.Strong;
			}
			else if(nScore>=80&&nScore<=100)
			{
				return PasswordStrength.VeryStrong;
			}
			else
			{
				throw new ArgumentOutOfRangeException("nScore");
			}	
		}

		/// <summary>
		/// String Reverse
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		private static string strReverse(string str)
		{
			// Prepends each character in turn, so "abc" becomes "cba".
			string newstr = string.Empty;
			for(int s=0;s<str.Length;s++)
			{
				newstr=str[s] + newstr;
			}
			return newstr;
		}
	}
}
