namespace GARRALIA.DorraNor
{
	// Used to determine what buttons to display on the message box
	public enum MessageBoxOptions
	{
		Ok                               = 0x00000000,  // 0
        OkCancel                         = 0x00000001,  // 1
		RetryCancel                      = 0x00000005,  // 5
		YesNoCancel                      = 0x00000003,  // 3
		YesNo                            = 0x00000004,  // 4
		AbortRetryIgnore                 = 0x00000002,  // 2
		/// <summary>
		/// Flag bits lie outside the low nibble used for button codes, so they combine with any
		/// button value by OR.
		/// </summary>
		TopMost                          = 0x00040000,
		IconInformation                  = 0x00000040,
		IconError                        = 0x00000010,
		/// <summary>
		/// Ok is zero, so this value equals TopMost combined with IconInformation.
		/// </summary>
		OkTopMostIconInformation         = (Ok | TopMost | IconInformation),
		OkCancelTopMostIconInformation   = (OkCancel | TopMost | IconInformation),
		YesNoCancelTopMostIconInformation= (YesNoCancel | TopMost | IconInformation),
		YesNoTopMostIconInformation      = (YesNo | TopMost | IconInformation)
	}

	// Used to tell the caller what button the user clicked
	public enum MessageBoxResult
	{
		/// <summary>
		/// These values match the Win32 button IDs, so the native result can be cast straight to
		/// this type.
		/// </summary>
		OK     = 1, // IDOK
		Cancel = 2, // IDCANCEL
		Retry  = 4, // IDRETRY
		Yes    = 6, // IDYES
		No     = 7, // IDNO
		Abort  = 3, // IDABORT
		Ignore = 5  // IDIGNORE
	}
}
