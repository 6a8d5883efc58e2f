namespace ALRINOR.Zeno.Utilities
{
  class CRC32
  {    
    /// <summary>
    /// This is the reflected form of the common CRC-32 polynomial, so bits are processed least
    /// significant first.
    /// </summary>
    private const long CRC32_POLYNOMIAL = 0xEDB88320;

    public CRC32()
    {      
    }
          
    ///Métodos privados
    private static ulong ComputeCRCValue( int i )
    {
      // Computes the table entry for one byte value by running eight shift and conditional XOR
      // steps.
      unchecked 
      {
        ulong ulCRCCheckSum = (ulong)i;
        for(int j=8;j>0;j--) //8 porque son 8 bits! (1 byte)
        {
            if ((ulCRCCheckSum & 1) == 1)
            {
              ulCRCCheckSum = ( ulCRCCheckSum >> 1) ^ CRC32_POLYNOMIAL;
            }
            else
            {
              ulCRCCheckSum >>= 1;
            }
        }
        return ulCRCCheckSum;
      }
    }
    //--------------------------------------------
    //Métodos públicos      
    public static ulong ComputeCRCValue( byte[] arrData, int nSize )
    {
      unchecked
      {
        // Starts from 0 with no final inversion, so the result differs from the common zip-style
        // CRC-32 for the same bytes.
        ulong ulCRCCheckSum = 0;
        // Only the first nSize bytes are used; a value larger than the array length throws
        // IndexOutOfRangeException.
        for (int i = 0; i < nSize; i++)
        {
          // The calculation requires the crc checksum to be unsigned int, 
          // unless we get a negative value the following calculation 
          // would enter in a loop until the inner unchecked integer is wrap around 0  
          ulong temp1 = (ulCRCCheckSum >> 8) & 0x00FFFFFFL; 
          // The low byte of the running CRC XOR the data byte selects the table value, which is
          // computed on each call rather than looked up.
          ulong temp2 = ComputeCRCValue(((int)ulCRCCheckSum ^ arrData[i]) & 0xff ); 
          ulCRCCheckSum = temp1 ^ temp2; 
        }
        return ulCRCCheckSum;
      }
    }
  }
}
