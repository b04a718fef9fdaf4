using System.Xml;
using Obvivia.Interfaces.OrderProvider;
using Xunit;

namespace Obvivia.Interfaces.OrderProvider.Tests
{
	public class SpecTests
	{
		[Fact]
		public void V4BoundBookLoadsThroughTheFactory()
		{
			ProjectSpec Spec = ProjectSpecFactory.CreateFromXml(TestXml.Parse(TestXml.BoundBook));

			BoundBookProjectSpec Book = Assert.IsType<BoundBookProjectSpec>(Spec);
			Assert.Equal("BB1", Book.ID);
			Assert.Equal("Book", Book.Name);
			Assert.Equal(200f, Book.PagesSection.PageSpec.Width);
			Assert.Equal(250f, Book.PagesSection.PageSpec.Height);
			Assert.Equal(20, Book.PagesSection.MinPages);
			Assert.Equal(100, Book.PagesSection.MaxPages);
		}
	}
}
