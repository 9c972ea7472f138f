/*
 * Turns a raw int into a StatusCode: undefined values become UNKNOWN_ERROR and exceptions become
 * Non, each logging a warning.
 */
using System;

namespace Network {
	public static class StatusCodeUtil{
		public static StatusCode Change(int data){
			StatusCode code;
			try{
				int num = data;
				// Only values declared in StatusCode pass this check.
				if(Enum.IsDefined(typeof(StatusCode), num)){
					code = (StatusCode)num;
				}else{
					Debug.LogWarning( "StatusCode#Change not found data=[" + data + "] num=" + num );
					code = StatusCode.UNKNOWN_ERROR;
				}
			}catch(Exception e){
				Debug.LogWarning( "StatusCode#Change wrong data=[" + data + "] e=" + e );
				code = StatusCode.Non;
			}
			return code;
		}
	}
}
