/*
 * Checks that CWHartCommConnectInfo keeps a long address only when built with the five address
 * bytes, and that this constructor also sets LongFrameRequired.
 */
using System;
using Xunit;

using ZenbeFen.Communication.Hart;

namespace ZenbeFen.Communication.Hart.Tests
{
	public class CWHartCommConnectInfoTests
	{
		[Fact]
		public void LongAddressIsSetOnlyByTheLongAddressConstructor()
		{
			Assert.Null(new CWHartCommConnectInfo(3, "<FDT/>", "1").LongAddress);

			CWHartCommConnectInfo connectInfo = new CWHartCommConnectInfo(3, 38, 6, 1, 2, 200, "<FDT/>", "1");
			Assert.Equal(new byte[] { 38, 6, 1, 2, 200 }, connectInfo.LongAddress);
			Assert.True(connectInfo.LongFrameRequired);
		}
	}
}
