/*
 * Reads a list of channel blocks and reduces the active one to a single code in
 * byConfigurationType. Each block is a count followed by pairs of 32-bit value and type; only
 * types 0, 4 and 10 are kept. Every block is read even when it is not active, so the stream ends
 * up at the CRC value.
 */
using System;

namespace ALRINOR.Zeno.GNSS
{
	internal class NovatelChannelConfigMessage : NovatelMessage
	{
		#region Private Constructor

		private NovatelChannelConfigMessage()
		{
		}

		#endregion


		#region Public Constructor

		public NovatelChannelConfigMessage(byte[] Msg)
			:base ( Msg )
		{
		}
		#endregion


		#region Public Properties

		public override MessageType Type
		{ get { return MessageType.ChannelConfiguration; } }


		#endregion


		#region Public Functions

		public override void Read()
		{
			base.Read();
			// This is compared with the 1-based block counter; if it is 0 or above the block
			// count, no block matches and byConfigurationType is left unchanged.
			uint ulActiveChannelConfig = m_BinaryReader.ReadUInt32();
			uint nNumOfChannels = m_BinaryReader.ReadUInt32();

			for (uint i=1;(i<=nNumOfChannels);i++)
			{
				#region Read Single Channel Block
				uint nNumOfParams = m_BinaryReader.ReadUInt32();
				uint nSignalGroup = 0;
				uint nSignalType = 0;
				uint nSubType = 0;
				// If a parameter type repeats in one block, the last value read wins.
				for (uint j=0;((j<nNumOfParams));j++)
				{
					// In each pair the value comes before its type.
					uint ulParamValue = m_BinaryReader.ReadUInt32();
					uint ulParamType = m_BinaryReader.ReadUInt32();
					switch (ulParamType)
					{
					case 0:
						nSignalGroup = ulParamValue;
						break;
					case 4:
						nSignalType = ulParamValue;
						break;
					case 10:
						nSubType = ulParamValue;
						break;
					}
				}

				// Example: active config 2 and a second block with group 13, type 1, subtype 0
				// gives code 2; a triple matching none of the five sets gives 0.
				if (i == ulActiveChannelConfig)
				{
					if (nSignalGroup==14 && nSignalType ==0 && nSubType==0)
					{
						#region Config Type = L1
						byConfigurationType = 1;
						#endregion
					}
					else if (nSignalGroup ==13 && nSignalType ==1 && nSubType==0)
					{
						#region Config Type = L2
						byConfigurationType = 2;
						#endregion
					}
					else if (nSignalGroup ==10 && nSignalType ==0 && nSubType==4)
					{
						#region Config Type = L1_WAAS
						byConfigurationType = 3;
						#endregion
					}
					else if (nSignalGroup ==8 && nSignalType ==0 && nSubType==6)
					{
						#region Config Type = L1_Standalone
						byConfigurationType = 4;
						#endregion
					}
					else if (nSignalGroup ==10 && nSignalType ==1 && nSubType==3)
					{
						#region Config Type = L2_WAAS
						byConfigurationType = 5;
						#endregion
					}
					else
					{
						#region Config Type = Unknown
						byConfigurationType = 0;
						#endregion
					}

				}
				#endregion Single Channel
			}

			if (!this.CheckCRCValue(m_BinaryReader.ReadUInt32()))
			{
				throw new Exception("Corrupt data! CRC check failed");
			}
		}
		#endregion

		#region Public Data Members

		public byte byConfigurationType;
		#endregion
	}
}
