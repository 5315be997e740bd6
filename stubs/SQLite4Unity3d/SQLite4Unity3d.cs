// SQLite4Unity3d is the sqlite-net library under its own namespace. The real package sqlite-net-pcl serves it
// (namespace SQLite, imported for src by a global using in src/Game.csproj); this keeps the namespace that
// src's `using SQLite4Unity3d;` names.
namespace SQLite4Unity3d
{
	static class Namespace { }
}
