using System;
using System.Text;
using System.Drawing;
using System.Collections.Generic;

namespace Obvivia.Interfaces.OrderProvider.SVG
{
/// <summary>
/// Recursive-descent parser over one string. Each Parse method opens a ParseBlock that reads from
/// the current offset and only moves the parser forward if it calls Commit before the block is
/// disposed.
/// </summary>
public class CSSParser
{
	// private data
	private string						sSource;
	private int							nLength;
	private ParseBlock					block;
	
	public CSSParser ( string InputSource )
	{
		sSource = InputSource;
		nLength = sSource.Length;
		// The root block stays open, so that every parse has a parent to commit to or roll back
		// to, the first one too.
		block = new ParseBlock( this );
	}
	
	public ParseBlock CurrentElement
	{
		get
		{
			return block;
		}
		set
		{
			block = value;
		}
	}
	
	/// <summary>
	/// Tests the offset of the innermost open block. With no block open the offset counts as 0, so
	/// a non-empty source is never at end.
	/// </summary>
	public bool EOS
	{
		get
		{
			int nOffset = 0;
			
			if ( block != null )
				nOffset = block.Offset;
			
			return ( nOffset >= sSource.Length );
		}
	}
	
	/// <summary>
	/// Reading past the end gives '\0' instead of throwing, so loops can call NextChar freely. A
	/// '\0' inside the source looks the same as the end.
	/// </summary>
	public char this[ int Index ]
	{
		get
		{
			if ( Index >= nLength )
				return '\0';
			else
				return sSource[ Index ];
		}
	}

	public char ParseChar()
	{
		char c;

		using ( ParseBlock pb = new ParseBlock( this ) )
		{
			c = pb.NextChar();
			pb.Commit();		
		}
		return c;
	}
	
	public bool ParseChar( char c )
	{
		using ( ParseBlock pb = new ParseBlock( this ) )
		{
			if ( pb.NextChar() == c )
			{
				pb.Commit();
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// The block constructor has already skipped leading whitespace. The loop reads one more
	/// character, then Unread puts back the first non-white one.
	/// </summary>
	public void SkipWhitespace()
	{
		char c;
		
		using ( ParseBlock pb = new ParseBlock( this ) )
		{
			// EOS tests this block's offset, so the loop stops at the end even if the last
			// character was whitespace; in that case nothing is committed.
			while ( !EOS )
			{
				c = pb.NextChar();
				if ( !Char.IsWhiteSpace( c ) )
				{
					pb.Unread();
					pb.Commit();
					break;
				}
			}
		}
	}
	
	// Method that parses a number from the input source,
	// returns a positive or negative floating point number
	public float ParseNumber()
	{
		using ( ParseBlock pb = new ParseBlock( this ) )
		{
			NumberAccumulator na = new NumberAccumulator();
			bool bContinue = true;

			while ( bContinue )
				bContinue = na.Parse( pb.NextChar() );

			// The accumulator has already used the character that ended the number, so it is put
			// back. For "12px" the offset ends on 'p'. An 'e' that no exponent followed starts a
			// unit, so it is put back too: for "12em" the offset ends on 'e'.
			pb.Unread();
			if ( na.IsExponentStart )
				pb.Unread();
			
			// A leading sign alone, as in "-", also counts as a value: HasValue only checks the
			// state has left Initial, so "-" returns -0.
			if ( !na.HasValue )
				return Single.NaN;
				
			pb.Commit();
			return ( float ) na.Value;
		}
	}
	
	// Method returns the next available property name
	// alpha, number, underscore or hyphen characters are allowed
	// but the string must start with alpha or underscore
	public string ParseSymbol()
	{
		using ( ParseBlock pb = new ParseBlock( this ) )
		{	
			StringBuilder sb = new StringBuilder();
			char c;
			
			// The first character must be a letter or underscore. Digits and hyphens are only
			// accepted after it, so "-x" and "2x" both give an empty string.
			c = pb.NextChar();
			if ( !Char.IsLetter( c ) && c != '_' )
				return String.Empty;
				
			while ( IsSymbolChar( c ) )
			{
				sb.Append( c );
				c = pb.NextChar();
			}
			
			pb.Unread();
			pb.Commit();
			return sb.ToString();
		}
	}
	
	private bool IsSymbolChar( char c )
	{
		if ( Char.IsLetterOrDigit( c ) )
			return true;
		
		if ( c == '_' )
			return true;
			
		if ( c == '-' )
			return true;
			
		return false;
	}
	
	public string ParseLiteral()
	{
		using ( ParseBlock pb = new ParseBlock( this ) )
		{
			LiteralAccumulator la = new LiteralAccumulator();
			bool bContinue = true;
			
			// The closing quote makes Parse return false and is not put back, so the commit leaves
			// the offset just past the literal. An empty literal "" gives HasValue false, so it is
			// not committed and the quotes stay unread.
			while ( bContinue )
				bContinue = la.Parse( pb.NextChar() );
			
			if ( !la.HasValue )
				return String.Empty;
				
			pb.Commit();
			return la.Value;
		}
	}
	
	public bool ParsePattern( string Pattern )
	{
		using ( ParseBlock pb = new ParseBlock( this ) )
		{
			// Exact, case-sensitive match. Leading whitespace is skipped once by the block, not
			// between pattern characters.
			for ( int i=0; i<Pattern.Length; i++ )
			{
				if ( pb.NextChar() != Pattern[ i ] )
					return false;
			}
			
			pb.Commit();
			return true;
		}
	}
	
	public bool ParseColor( ref Color FoundColor )
	{
		using ( ParseBlock pb = new ParseBlock( this ) )
		{
			if ( pb.NextChar() != '#' )
				return false;

			List < int > lstCharacterValues = new List < int > ();			
			char c;
			
			// Reads every hex digit after '#', whatever the count.
			while ( true )
			{
				c = pb.NextChar();
				if ( c >= '0' && c <= '9' )
					lstCharacterValues.Add( c - '0' );
				else if ( c >= 'a' && c <= 'f' )
					lstCharacterValues.Add( ( c - 'a' ) + 10 );
				else if ( c >= 'A' && c <= 'F' )
					lstCharacterValues.Add( ( c - 'A' ) + 10 );
				else
					break;
			}

			pb.Unread();
			
			// Exactly six digits are read in pairs: "#FF8000" gives r=255, g=128, b=0. Exactly
			// three are doubled: "#F80" gives r=255, g=136, b=0. Any other count is refused.
			if ( lstCharacterValues.Count == 6 )
			{
				int r, g, b;
				
				r = 16 * lstCharacterValues[ 0 ] + lstCharacterValues[ 1 ];
				g = 16 * lstCharacterValues[ 2 ] + lstCharacterValues[ 3 ];
				b = 16 * lstCharacterValues[ 4 ] + lstCharacterValues[ 5 ];
				
				FoundColor = Color.FromArgb( r, g, b );
				pb.Commit();
				return true;
			}
			else if ( lstCharacterValues.Count == 3 )
			{
				int r, g, b;
				r = 16 * lstCharacterValues[ 0 ] + lstCharacterValues[ 0 ];
				g = 16 * lstCharacterValues[ 1 ] + lstCharacterValues[ 1 ];
				b = 16 * lstCharacterValues[ 2 ] + lstCharacterValues[ 2 ];
				
				FoundColor = Color.FromArgb( r, g, b );
				pb.Commit();
				return true;
			}
			else
			{
				return false;
			}
		}
	}
	
	public bool ParseImportant()
	{
		using ( ParseBlock pb = new ParseBlock( this ) )
		{
			// '!' may be followed by whitespace before the word, because the nested ParseSymbol
			// block skips whitespace as it opens.
			if ( pb.NextChar() != '!' )
				return false;
			
			string sSymbol = ParseSymbol();
			
			if ( sSymbol != "important" )
				return false;
			
			pb.Commit();
			return true;
		}
	}

}

/// <summary>
/// A nested read position. On construction it links to the parser's current block as its parent and
/// starts at the parent's offset. On dispose it copies its offset back only if committed, and makes
/// the parent current again.
/// </summary>
public class ParseBlock : IDisposable
{
	private CSSParser					parser;
	private int							nStartOffset;
	private int							nOffset;
	private ParseBlock					parent;
	private	int							nErrorOffset = -1;
	private string						sErrorMsg = string.Empty;
	private bool						bCommitted = true;
	
	public ParseBlock( CSSParser Parser )
	{
		parser = Parser;
		parent = parser.CurrentElement;
		// It must become current before SkipWhitespace, so that nested reads and EOS see this
		// block.
		parser.CurrentElement = this;
		if ( parent != null )
			nStartOffset = parent.nOffset;
		else
			nStartOffset = 0;
		
		nOffset = nStartOffset;
		SkipWhitespace();
		// Set after SkipWhitespace. bCommitted starts true only so a constructor that fails part
		// way is treated as committed.
		bCommitted = false;
	}
	
    ~ParseBlock() 
    {
		try
		{
			Dispose(false);
		}
		catch
		{
		}
    }

	public void Dispose()
	{
		try
		{
			Dispose( true );
		}
		catch
		{
		}
	}
	
	/// <summary>
	/// Without Commit the parent offset is left alone, which is what rolls back the read. A block
	/// with no parent, the parser's root block, never restores CurrentElement, so the parser keeps
	/// it as current.
	/// </summary>
	protected void Dispose( bool Disposing )
	{
		if ( bCommitted )
		{
			if ( parent != null )
				parent.nOffset = nOffset;
		}
		else
		{
			// Rollback
			bCommitted = true;
		}
		if ( parent != null )
		{
			parser.CurrentElement = parent;
			parent = null;
		}
	}
	
	/// <summary>
	/// Records the error position and message only. The offset does not move.
	/// </summary>
	public void Rollback( string Msg )
	{
		nErrorOffset = nOffset;
		sErrorMsg = Msg;
	}
	
	public void Commit()
	{
		bCommitted = true;
	}
	
	public void Skip()
	{
		nOffset ++;
	}
	
	public void SkipWhitespace()
	{
		char c;
		
		c = PeekChar();
		while ( c != '\0' && Char.IsWhiteSpace( c ) )
		{
			NextChar();
			c = PeekChar();
		}
	}
	
	public char NextChar()
	{
		return parser[ nOffset++ ];
	}
	
	public char PeekChar()
	{
		return parser[ nOffset ];
	}
	
	/// <summary>
	/// Will not step back past where the block started after its whitespace skip, so one Unread
	/// after reading nothing is harmless.
	/// </summary>
	public void Unread()
	{
		if ( nOffset > nStartOffset )
			nOffset --;
	}
	
	public int Offset
	{
		get
		{
			return nOffset;
		}
	}
}

/// <summary>
/// State machine for [sign][digits][.digits][e[sign]digits]. Parse returns false on the first
/// character that cannot continue the number, and that character has already been counted as read.
/// </summary>
internal class NumberAccumulator
{
	enum ParseState
	{
		Initial,
		First,
		Second,
		StartExponent,
		Exponent
	};
	
	ParseState				nState;
	double					nBase;
	double					nSign;
	
	double					dblDivisor;
	double					nFirstPart;
	double					nSecondPart;
	double					nExponentSign;
	double					nExponent;
	
	public NumberAccumulator()
	{
		Reset();
	}
	
	private void Reset()
	{
		nState = ParseState.Initial;
		nBase = 10;
		nSign = 1.0;
		
		nFirstPart = 0;
		nSecondPart = 0;
		// Weight of the first fractional digit: 0.1, then 0.01 and so on.
		dblDivisor = ( 1.0 / nBase );
		nExponentSign = 1.0;
		nExponent = 0;
	}
	
	public void Start( char c )
	{
		Reset();
		
		if ( c == '-' )
		{
			nSign = -1.0;
			return;
		}
		
		if ( Char.IsDigit( c ) )
		{
			Parse( c );
			return;
		}
		
		if ( c == '+' )
			return;
		
		// Start is not called by CSSParser, which feeds characters to Parse instead.
		throw new Exception( "Invalid number start character" );
	}
	
	public bool IsNegative
	{
		get
		{
			return ( nSign < 0 );
		}
	}
	
	public bool HasValue
	{
		get
		{
			return ( nState != ParseState.Initial );
		}
	}
	
	public bool IsExponentStart
	{
		get
		{
			return ( nState == ParseState.StartExponent );
		}
	}
	
	public double Value
	{
		get
		{
			double n;
			
			n = nSign * ( nFirstPart + nSecondPart );
			// With exponent 0 the power is skipped: "1.5e0" gives 1.5 and "2e3" gives 2000.
			if ( nExponent == 0 )
				return n;
			else
				return ( n * Math.Pow( nBase, nExponentSign * nExponent ) );
		}
	}
	
	public bool Parse( char c )
	{
		if ( Char.IsDigit( c ) )
			return ParseNumber( c - '0' );
		
		if ( c == '.' )
			return ParsePeriod();
		
		if ( c == '-' )
			return ParseMinusSign();
		
		if ( c == '+' )
			return ParsePlusSign();
		
		if ( c == 'e' )
			return ParseExponent();
		
		if ( c == 'E' )
			return ParseExponent();
		
		return false;
	}
	
	private bool ParseNumber( int n )
	{
		switch ( nState )
		{
		case ParseState.Initial:
			nState = ParseState.First;
			nFirstPart = n;
			break;
		case ParseState.First:
			nFirstPart = nFirstPart * nBase + n;
			break;
		case ParseState.Second:
			nSecondPart += n * dblDivisor;
			dblDivisor /= nBase;
			break;
		case ParseState.StartExponent:
			nExponent = nExponent * nBase + n;
			nState = ParseState.Exponent;
			break;
		case ParseState.Exponent:
			nExponent = nExponent * nBase + n;
			break;
		}
		return true;
	}
	
	private bool ParsePeriod()
	{
		// Valid before the first digit, as in ".5", or after the integer digits
		if ( nState != ParseState.Initial && nState != ParseState.First )
			return false;
		
		nState = ParseState.Second;
		return true;
	}
	
	private bool ParseExponent()
	{
		switch ( nState )
		{
		case ParseState.First:
		case ParseState.Second:
			nState = ParseState.StartExponent;
			return true;
		default:
			return false;
		}
	}
	
	private bool ParseMinusSign()
	{
		switch ( nState )
		{
		// A sign moves straight to First even without a digit, so "-" alone still counts as having
		// a value.
		case ParseState.Initial:
			nSign = -1.0;
			nState = ParseState.First;
			return true;
		case ParseState.StartExponent:
			nExponentSign = -1.0;
			nState = ParseState.Exponent;
			return true;
		default:
			return false;
		}
	}
	
	private bool ParsePlusSign()
	{
		switch ( nState )
		{
		case ParseState.Initial:
			nState = ParseState.First;
			return true;
		case ParseState.StartExponent:
			nState = ParseState.Exponent;
			return true;
		default:
			return false;
		}
	}
}


/// <summary>
/// Collects a string quoted with ' or ". The closing quote must match the opening one, and the
/// other quote mark is kept as text.
/// </summary>
internal class LiteralAccumulator
{
	enum ParseState
	{
		Idle,
		Active,
		Escape,
		Hex
	};
	
	ParseState				nState = ParseState.Idle;
	char					cQuote = '"';
	int						nHex = 0;
	StringBuilder			sb = new StringBuilder();
	
	public LiteralAccumulator()
	{
	}
	
	public bool Parse( char c )
	{
		int n;
		
		switch ( nState )
		{
		case ParseState.Idle:
			if ( c == '\'' || c == '"' )
			{
				cQuote = c;
				nState = ParseState.Active;
				return true;
			}
			return false;
		case ParseState.Active:
			// The end of the source, read as '\0', closes a literal that has no closing quote.
			if ( c == cQuote || c == '\0' )
				return false;
			
			if ( c == '\\' )
				nState = ParseState.Escape;
			else
				sb.Append( c );
			
			return true;
		case ParseState.Escape:
			// Letter escapes match in either case: \n and \N both give a newline.
			switch ( Char.ToUpper( c ) )
			{
			case 'N':
				sb.Append( '\n' );
				break;
			case 'R':
				sb.Append( '\r' );
				break;
			case 'T':
				sb.Append( '\t' );
				break;
			case 'A':
				sb.Append( '\a' );
				break;
			case 'B':
				sb.Append( '\b' );
				break;
			case 'F':
				sb.Append( '\f' );
				break;
			case 'V':
				sb.Append( '\v' );
				break;
			default:
				// A hex digit starts a code point. The letters a, b and f are matched above first,
				// so "\a", "\b" and "\f" are control characters, not hex.
				nHex = HexChar( c );
				if ( nHex >= 0 )
				{
					nState = ParseState.Hex;
					return true;
				}
				sb.Append( c );
				break;
			}
			nState = ParseState.Active;
			return true;
		case ParseState.Hex:
			n = HexChar( c );
			if ( n >= 0 )
				nHex = nHex * 16 + n;
			else
			{
				// The hex run ends at the first non-hex character, and that character is then
				// handled as normal text. "\41x" gives "Ax". The value is cast to char, so values
				// above 0xFFFF are truncated.
				sb.Append( ( char ) nHex );
				nState = ParseState.Active;
				return Parse( c );
			}
			return true;
		}
		// Unreachable for defined states.
		return false;
	}
	
	private int HexChar( char c )
	{
		if ( c >= '0' && c <= '9' )
			return c - '0';
		if ( c >= 'a' && c <= 'f' )
			return c - 'a' + 10;
		if ( c >= 'A' && c <= 'F' )
			return c - 'A' + 10;
		return -1;
	}
	
	public bool HasValue
	{
		get
		{
			return ( sb.Length > 0 );
		}
	}
	
	public string Value
	{
		get
		{
			return sb.ToString();
		}
	}
}
}
