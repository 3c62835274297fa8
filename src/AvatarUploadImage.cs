/*
 * Size limits for uploaded avatar images: 128 by 128 pixels, 204,800 bytes.
 */
using UnityEngine;

public static class AvatarUploadImage
{
	public static int MAX_WIDTH = 128;
	public static int MAX_HEIGHT = 128;
	public static int MAX_BYTE = 200 * 1024;
}
