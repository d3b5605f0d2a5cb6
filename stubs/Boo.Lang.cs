// Stand-in for Boo.Lang: controlScript only imports it.
namespace Boo.Lang { }
