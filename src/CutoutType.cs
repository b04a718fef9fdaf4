namespace Obvivia.Interfaces.OrderProvider
{
	/// <summary>
	/// Defines the different types of cutout spec:
	/// 
	/// <list type="bullet">
	/// <item><code>Rectangle</code> -- The cutout is in the shape of a rectangle.</item>
	/// <item><code>Ellipse</code> -- The cutout is in the shape of an ellipse.</item>
	/// <item><code>Path</code> -- The cutout is defined by a path.</item>
	/// <item><code>Polygon</code> -- The cutout is in the shape of a polygon.</item>
	/// </list>
	/// </summary>
	public enum CutoutType
	{
		/// <summary>
		/// The cutout is in the shape of a rectangle.
		/// </summary>
		Rectangle,

		/// <summary>
		/// The cutout is in the shape of an ellipse.
		/// </summary>
		Ellipse,

		/// <summary>
		/// The cutout is defined by a path.
		/// </summary>
		Path,

		/// <summary>
		/// The cutout is in the shape of a polygon.
		/// </summary>
		Polygon
	}
}
