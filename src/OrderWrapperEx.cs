/*
 * Adds a thumbnail file name and an encrypted-files flag to OrderWrapper. The copy constructor
 * clones the model's project spec and sections through InternalCopy, then copies both extra
 * fields, so the new order shares no sections with the model.
 */
using System.Drawing.Imaging;

namespace Obvivia.Interfaces.OrderProvider
{
	public class OrderWrapperEx : OrderWrapper
	{
		protected	bool					bOrderFilesEncrypted;
		
		protected	string					sThumbnailFilename = string.Empty;
		
		public	OrderWrapperEx()
		{
		}
		
		public OrderWrapperEx( string OrderName, ProjectSpec TargetSpec ) : 
			base( OrderName, TargetSpec )
		{
		}
		
		public OrderWrapperEx( OrderWrapperEx ModelOrder )
		{			
			InternalCopy( ModelOrder );
			sThumbnailFilename = ModelOrder.ThumbnailFile;
			bOrderFilesEncrypted = ModelOrder.bOrderFilesEncrypted;
		}
		
		public string ThumbnailFile
		{
			get
			{
				return sThumbnailFilename;
			}
			set
			{
				sThumbnailFilename = value;
			}
		}
		
		public bool OrderFilesEncrypted
		{
			get
			{
				return bOrderFilesEncrypted;
			}
			set
			{
				bOrderFilesEncrypted = value;
			}
		}
	}
}
