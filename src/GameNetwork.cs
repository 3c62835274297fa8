/*
 * Builds binary frames for the game server and hands them to ROOM.GameData.Instance.Request, and
 * reads a tag, int fields or a packet back out of a stream. Every public Send writes the same
 * layout: group id, a reserved length slot, tag, then payload. It then seeks back to fill the slot
 * and rewinds to 0 before calling the private Send. That method gates what may go out while
 * isGameMsgEnable is false. GetTagID and GetData read fields in the order Send writes them.
 */
using UnityEngine;
using System.IO;
using System.Text;
using App.Models;

/// <summary>
/// 게임에 특화된 네트웍 기능.
/// </summary>
/// <description>
/// 게임에서 서버로 보내는 메시지는 반드시 이곳을 사용해야 함.
/// </description>
public static class GameNetwork
{
	/// <summary>
	/// 게임 메시지 받을 준비 되었는가?
	/// </summary>
	public static bool isGameMsgEnable = false;

	/// <summary>
	/// Final gate for every outgoing frame. It returns false without sending for a null or
	/// zero-length stream. While isGameMsgEnable is false it also rejects any message but
	/// GameUser/GameSit, so the sit request is the only one that can go out before game messages
	/// are enabled. A true result only means the frame was handed to Request.
	/// </summary>
	private static bool Send( MemoryStream stream, GroupId groupID, uint tagID )
	{
		if( null == stream ) return false;
		if( 0 == stream.Length ) return false;
		if( false == isGameMsgEnable ) {
			if( groupID != GroupId.GameUser || tagID != (uint)GameUserMessage.GameSit ) return false;
		}

		// The stream comes from the calling overload's using block and is disposed as soon as this
		// method returns to it.
		ROOM.GameData.Instance.Request( stream );
		return true;
	}

	public static bool Send( GroupId groupID, uint tagID )
	{
		using( MemoryStream stream = new MemoryStream() )
		{
			stream.Position = 0;
			MessageMarker.Write<int>( stream, (int)groupID, MessageStub.GetBytes );
			// Remember where the length field goes and skip it. MemoryStream lets the position
			// move past the end, so the tag lands after a zero-filled gap that is overwritten
			// below.
			long lengthPosition	= stream.Position;
			stream.Position	+= sizeof(uint);
			MessageMarker.Write<uint>( stream, tagID, MessageStub.GetBytes );
			// The length counts every byte after the slot, that is, tag plus payload. With
			// four-byte writes and no payload: group 0..3, slot 4..7, tag 8..11, Length 12, so
			// dataLength = 12 - (4 + 4) = 4.
			uint dataLength	= (uint)(stream.Length - (lengthPosition + sizeof(int)));
			// Seek back and fill the slot; the Position = 0 that follows lets Request read the
			// frame from its start.
			stream.Position	= lengthPosition;
			MessageMarker.Write<uint>( stream, dataLength, MessageStub.GetBytes );
			stream.Position	= 0;

			return Send( stream, groupID, tagID );
		}
	}

	public static bool Send( GroupId groupID, uint tagID, int data1 )
	{
		using( MemoryStream stream = new MemoryStream() )
		{
			stream.Position = 0;
			MessageMarker.Write<int>( stream, (int)groupID, MessageStub.GetBytes );
			long lengthPosition = stream.Position;
			stream.Position	+= sizeof(uint);
			MessageMarker.Write<uint>( stream, tagID, MessageStub.GetBytes );
			// Payload ints follow the tag in argument order. With four-byte writes, one int makes
			// dataLength 8 (tag 4 + data1 4).
			MessageMarker.Write<int>( stream, data1, MessageStub.GetBytes );
			uint dataLength = (uint)(stream.Length - (lengthPosition + sizeof(int)));
			stream.Position = lengthPosition;
			MessageMarker.Write<uint>( stream, dataLength, MessageStub.GetBytes );
			stream.Position = 0;

			return Send( stream, groupID, tagID );
		}
	}

	public static bool Send( GroupId groupID, uint tagID, int data1, int data2 )
	{
		using( MemoryStream stream = new MemoryStream() )
		{
			stream.Position = 0;
			MessageMarker.Write<int>( stream, (int)groupID, MessageStub.GetBytes );
			long lengthPosition = stream.Position;
			stream.Position	+= sizeof(uint);
			MessageMarker.Write<uint>( stream, tagID, MessageStub.GetBytes );
			MessageMarker.Write<int>( stream, data1, MessageStub.GetBytes );
			MessageMarker.Write<int>( stream, data2, MessageStub.GetBytes );
			uint dataLength = (uint)(stream.Length - (lengthPosition + sizeof(int)));
			stream.Position = lengthPosition;
			MessageMarker.Write<uint>( stream, dataLength, MessageStub.GetBytes );
			stream.Position = 0;

			return Send( stream, groupID, tagID );
		}
	}

	public static bool Send( GroupId groupID, uint tagID, int data1, int data2, int data3 )
	{
		using( MemoryStream stream = new MemoryStream() )
		{
			stream.Position = 0;
			MessageMarker.Write<int>( stream, (int)groupID, MessageStub.GetBytes );
			long lengthPosition = stream.Position;
			stream.Position	+= sizeof(uint);
			MessageMarker.Write<uint>( stream, tagID, MessageStub.GetBytes );
			MessageMarker.Write<int>( stream, data1, MessageStub.GetBytes );
			MessageMarker.Write<int>( stream, data2, MessageStub.GetBytes );
			MessageMarker.Write<int>( stream, data3, MessageStub.GetBytes );
			uint dataLength = (uint)(stream.Length - (lengthPosition + sizeof(int)));
			stream.Position = lengthPosition;
			MessageMarker.Write<uint>( stream, dataLength, MessageStub.GetBytes );
			stream.Position = 0;

			return Send( stream, groupID, tagID );
		}
	}

	public static bool Send( GroupId groupID, uint tagID, int data1, int data2, int data3, int data4 )
	{
		using( MemoryStream stream = new MemoryStream() )
		{
			stream.Position = 0;
			MessageMarker.Write<int>( stream, (int)groupID, MessageStub.GetBytes );
			long lengthPosition = stream.Position;
			stream.Position	+= sizeof(uint);
			MessageMarker.Write<uint>( stream, tagID, MessageStub.GetBytes );
			MessageMarker.Write<int>( stream, data1, MessageStub.GetBytes );
			MessageMarker.Write<int>( stream, data2, MessageStub.GetBytes );
			MessageMarker.Write<int>( stream, data3, MessageStub.GetBytes );
			MessageMarker.Write<int>( stream, data4, MessageStub.GetBytes );
			uint dataLength = (uint)(stream.Length - ( lengthPosition + sizeof(int)) );
			stream.Position = lengthPosition;
			MessageMarker.Write<uint>( stream, dataLength, MessageStub.GetBytes );
			stream.Position = 0;

			return Send( stream, groupID, tagID );
		}
	}

	public static bool Send( GroupId groupID, uint tagID, int data1, int data2, int data3, int data4, int data5 )
	{
		using( MemoryStream stream = new MemoryStream() )
		{
			stream.Position = 0;
			MessageMarker.Write<int>( stream, (int)groupID, MessageStub.GetBytes );
			long lengthPosition = stream.Position;
			stream.Position	+= sizeof(uint);
			MessageMarker.Write<uint>( stream, tagID, MessageStub.GetBytes );
			MessageMarker.Write<int>( stream, data1, MessageStub.GetBytes );
			MessageMarker.Write<int>( stream, data2, MessageStub.GetBytes );
			MessageMarker.Write<int>( stream, data3, MessageStub.GetBytes );
			MessageMarker.Write<int>( stream, data4, MessageStub.GetBytes );
			MessageMarker.Write<int>( stream, data5, MessageStub.GetBytes );
			uint dataLength = (uint)(stream.Length - ( lengthPosition + sizeof(int)) );
			stream.Position = lengthPosition;
			MessageMarker.Write<uint>( stream, dataLength, MessageStub.GetBytes );
			stream.Position = 0;

			return Send( stream, groupID, tagID );
		}
	}

	public static bool Send( GroupId groupID, uint tagID, IBinaryPacket msg )
	{
		using( MemoryStream stream = new MemoryStream() )
		{
			stream.Position	= 0;
			MessageMarker.Write<int>( stream, (int)groupID, MessageStub.GetBytes );
			long lengthPosition	= stream.Position;
			stream.Position	+= sizeof(uint);
			MessageMarker.Write<uint>( stream, tagID, MessageStub.GetBytes );
			// msg writes its body through this Deserialize call, with the stream positioned after
			// the tag; whatever it appends is counted in dataLength. A null msg throws here.
			msg.Deserialize( stream );
			uint dataLength	= (uint)(stream.Length - (lengthPosition + sizeof(int)));
			stream.Position	= lengthPosition;
			MessageMarker.Write<uint>( stream, dataLength, MessageStub.GetBytes );
			stream.Position	= 0;

			return Send( stream, groupID, tagID );
		}
	}

	/// <summary>
	/// Each value goes out as an int after the tag, as in the int overloads.
	/// </summary>
	public static bool Send( GroupId groupID, uint tagID, object[] data )
	{
		using( MemoryStream stream = new MemoryStream() )
		{
			stream.Position	= 0;
			MessageMarker.Write<int>( stream, (int)groupID, MessageStub.GetBytes );
			long lengthPosition	= stream.Position;
			stream.Position	+= sizeof(uint);
			MessageMarker.Write<uint>( stream, tagID, MessageStub.GetBytes );
			// Convert.ToInt32 throws for values that are not convertible or do not fit an int, and
			// turns a null element into 0. A null array throws at the foreach; an empty array
			// yields the same frame as Send(groupID, tagID).
			foreach( object data1 in data )
				MessageMarker.Write<int>( stream, System.Convert.ToInt32( data1 ), MessageStub.GetBytes );
			uint dataLength	= (uint)(stream.Length - (lengthPosition + sizeof(int)));
			stream.Position	= lengthPosition;
			MessageMarker.Write<uint>( stream, dataLength, MessageStub.GetBytes );
			stream.Position	= 0;

			return Send( stream, groupID, tagID );
		}
	}

	public static bool Send( GroupId groupID, uint tagID, int[] data )
	{
		// Boxes each int so the object[] overload can write it; the converted values are
		// unchanged. Array.ConvertAll throws ArgumentNullException for a null array.
		return Send( groupID, tagID, System.Array.ConvertAll( data, d => (object)d ) );
	}

	/// <summary>
	/// 태그 추출
	/// </summary>
	public static uint GetTagID( MemoryStream stream )
	{
		// Reads at the stream's current position, so the caller must have the stream positioned at
		// the tag.
		uint tagID = 0;
		MessageMarker.Read<uint>( stream, ref tagID, MessageStub.ReadUInt32 );
		return tagID;
	}


	/// <summary>
	/// 데이터 추출.
	/// 각 데이터의 의미와 활용은 개발자가 결정함.
	/// </summary>
	public static int GetData( MemoryStream stream )
	{
		int data1 = 0;
		MessageMarker.Read<int>( stream, ref data1, MessageStub.ReadInt32 );
		return data1;
	}

	/// <summary>
	/// Values are read in the order the Send overloads wrote them after the tag. Every GetData
	/// returns true, so the result carries no failure signal.
	/// </summary>
	public static bool GetData( MemoryStream stream, ref int data1 )
	{
		MessageMarker.Read<int>( stream, ref data1, MessageStub.ReadInt32 );
		return true;
	}

	public static bool GetData( MemoryStream stream, ref int data1, ref int data2 )
	{
		MessageMarker.Read<int>( stream, ref data1, MessageStub.ReadInt32 );
		MessageMarker.Read<int>( stream, ref data2, MessageStub.ReadInt32 );
		return true;
	}

	public static bool GetData( MemoryStream stream, ref int data1, ref int data2, ref int data3 )
	{
		MessageMarker.Read<int>( stream, ref data1, MessageStub.ReadInt32 );
		MessageMarker.Read<int>( stream, ref data2, MessageStub.ReadInt32 );
		MessageMarker.Read<int>( stream, ref data3, MessageStub.ReadInt32 );
		return true;
	}

	public static bool GetData( MemoryStream stream, ref int data1, ref int data2, ref int data3, ref int data4 )
	{
		MessageMarker.Read<int>( stream, ref data1, MessageStub.ReadInt32 );
		MessageMarker.Read<int>( stream, ref data2, MessageStub.ReadInt32 );
		MessageMarker.Read<int>( stream, ref data3, MessageStub.ReadInt32 );
		MessageMarker.Read<int>( stream, ref data4, MessageStub.ReadInt32 );
		return true;
	}

	public static bool GetData( MemoryStream stream, ref int data1, ref int data2, ref int data3, ref int data4, ref int data5 )
	{
		MessageMarker.Read<int>( stream, ref data1, MessageStub.ReadInt32 );
		MessageMarker.Read<int>( stream, ref data2, MessageStub.ReadInt32 );
		MessageMarker.Read<int>( stream, ref data3, MessageStub.ReadInt32 );
		MessageMarker.Read<int>( stream, ref data4, MessageStub.ReadInt32 );
		MessageMarker.Read<int>( stream, ref data5, MessageStub.ReadInt32 );
		return true;
	}

	public static bool GetData( MemoryStream stream, ref IBinaryPacket ans )
	{
		// Reading is handed to the packet's Serialize, the counterpart of the Deserialize call
		// Send uses; ans is not reassigned despite ref.
		ans.Serialize( stream );
		return true;
	}
}
