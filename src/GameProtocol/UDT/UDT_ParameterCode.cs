/*
 * Byte-sized parameter codes where Version is 10 and each later member counts up by one, so
 * Platform is 11.
 */
using System;

namespace GameProtocol.UDT
{
	public enum UDT_ParameterCode : byte
	{
		Version = 10,
		Platform,
		DeviceName,
		Channel,
		MacAddr,
		Language,
		Imei,
		CellId,
		Mnc,
		Mcc,
		Lac,
		UpdateMsg,
		UpdateLink,
		ForceUpdate,
		UpdateDetail,
		NewHost,
		NewPort,
		BundleUrl,
		BundleVersion,
		IsAppFullFunction,
		Utm_Medium,
		Utm_Term,
		Utm_Campaign,
		Utm_Content
	}
}
