/// <summary>
/// The handler files import this namespace; it holds no types of its own.
/// </summary>
namespace DrareVo.Lib.Service.Zalderen { }
