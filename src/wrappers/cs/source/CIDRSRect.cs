/*
 * Holds a rectangle as four plain integers and converts it to and from the IDRS_RECT interop
 * struct, copying each field by name with no range or ordering check.
 */
#nullable enable
namespace IDRSNET
{
	public class CIDRSRect
	{
		public CIDRSRect()
		{
		}

		~CIDRSRect() 
		{
		}

		internal CIDRSRect(IDRS_RECT _struct)
		{
			this.Update(_struct);
		}

		/// <summary>
		/// Copies field by field, so an IDRS_RECT with iTop 10 and iBottom 110 sets Top to 10 and
		/// Bottom to 110.
		/// </summary>
		internal void Update(IDRS_RECT _struct)
		{
			this.Top = _struct.iTop;
			this.Left = _struct.iLeft;
			this.Bottom = _struct.iBottom;
			this.Right = _struct.iRight;
		}

		internal IDRS_RECT ToStruct()
		{
			return new IDRS_RECT {
				iTop = this.Top,
				iLeft = this.Left,
				iBottom = this.Bottom,
				iRight = this.Right
			};
		}

		public CIDRSRect(
			int Top,
			int Left,
			int Bottom,
			int Right
		)
		{
			this.Top = Top;
			this.Left = Left;
			this.Bottom = Bottom;
			this.Right = Right;
		}

		public int Top { get; set; }
		public int Left { get; set; }
		public int Bottom { get; set; }
		public int Right { get; set; }
	}
}
#nullable disable
