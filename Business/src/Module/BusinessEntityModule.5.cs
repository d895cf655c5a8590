/*
 * Registers, for each of several entity types (drill-downs, issues, processes, process profiles,
 * process templates, repository documents, bundles and subcategories), a factory in Autofac that
 * builds a RealmParentChildChildrenObserver for that type. Each factory first resolves the
 * matching EntityCreatedDeletedListener, then resolves the observer with three typed arguments: a
 * predicate saying which parent types apply, a function that reads the child's parent id from the
 * Realm database for a given parent type, and the listener's EntityObservable as the stream of
 * child events. The registrations share no state, and the order in which they are added does not
 * link them to each other.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Subjects;
using Autofac;
using TypedParameter = Autofac.TypedParameter;

namespace Business.Module
{
    internal partial class BusinessEntityModule : global::Autofac.Module
    {
        /// <summary>
        /// Each region below follows the same shape; only the accepted parent types and the
        /// parent-id lookup differ per entity type.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            #region DrillDown
            
            // Drill-downs accept only a drawing as parent, so the lookup ignores parentType and
            // always answers with the drawing id.
            builder.Register(c =>
            {
                // The listener is resolved before the observer because its EntityObservable must
                // be handed over as a constructor argument.
                var entityCreatedDeletedListener = c.Resolve<Model.EntityCreatedDeletedListener<Contract.Model.DrillDown.IDrillDown>>();
                // Autofac matches each TypedParameter to the constructor parameter of exactly that
                // declared type, so the three Func and IObservable types below must match the
                // observer's constructor signature.
                return c.Resolve<Model.RealmParentChildChildrenObserver<Contract.Model.DrillDown.IDrillDown>>(
                    new global::Autofac.Core.Parameter[]
                    {
                        TypedParameter.From<Func<Type, bool>>(
                            parentType => parentType.IsAssignableFrom(typeof(Contract.Model.Drawing.IDrawing))),
                        TypedParameter.From<Func<Realms.Realm, Type, Contract.Model.DrillDown.IDrillDown, string>>(
                            (realm, parentType, drillDown) =>
                            {
                                // Find looks the record up by primary key; there is no null check,
                                // so a drill-down whose Id is not in the realm makes the next
                                // property read throw.
                                var d = realm.Find<Data.RealmDatabase.Model.DrillDown.RealmDrillDown>(drillDown.Id);
                                return d.DrawingId;
                            }),
                        TypedParameter.From<IObservable<EntitySynchronizer.Contract.Observer.IEntityChild<Contract.Model.DrillDown.IDrillDown>>>(entityCreatedDeletedListener.EntityObservable)
                    });
            });
            

            #endregion

            #region Issue

            // Issues accept a project, drawing or location as parent; the predicate is true if the
            // asked type is any of those or an interface or base they share.
            builder.Register(c =>
            {
                var entityCreatedDeletedListener = c.Resolve<Model.EntityCreatedDeletedListener<Contract.Model.Issue.IIssue>>();
                return c.Resolve<Model.RealmParentChildChildrenObserver<Contract.Model.Issue.IIssue>>(
                    new global::Autofac.Core.Parameter[]
                    {
                        TypedParameter.From<Func<Type, bool>>(
                            parentType => parentType.IsAssignableFrom(typeof(Contract.Model.Project.IProject)) 
                            || parentType.IsAssignableFrom(typeof(Contract.Model.Drawing.IDrawing))
                            || parentType.IsAssignableFrom(typeof(Contract.Model.Location.ILocation))),
                        TypedParameter.From<Func<Realms.Realm, Type, Contract.Model.Issue.IIssue, string>>(
                            (realm, parentType, issue) =>
                            {
                                // The project case is checked first and returns null before any
                                // database read. Because IsAssignableFrom is used, a broad type
                                // such as typeof(object) matches here too, so it also yields null
                                // rather than a location or drawing id.
                                if (parentType.IsAssignableFrom(
                                    typeof(Contract.Model.Project.IProject)))
                                {
                                    return null;
                                }

                                // The issue record is read only once the project case has been
                                // ruled out; a missing record throws on the property reads below.
                                var i = realm.Find<Data.RealmDatabase.Model.Issue.RealmIssue>(issue.Id);
                                if (parentType.IsAssignableFrom(
                                    typeof(Contract.Model.Location.ILocation)))
                                {
                                    return i.LocationId;
                                }
                                if (parentType.IsAssignableFrom(
                                    typeof(Contract.Model.Drawing.IDrawing)))
                                {
                                    return i.DrawingId;
                                }
                                // Reached only for a parent type the predicate accepted but none
                                // of the branches above matched.
                                return null;
                            }),
                        TypedParameter.From<IObservable<EntitySynchronizer.Contract.Observer.IEntityChild<Contract.Model.Issue.IIssue>>>(entityCreatedDeletedListener.EntityObservable)
                    });
            });
            
            #endregion
            
            #region Process

            // Processes accept the same three parent kinds as issues, but their lookup reads the
            // record before the project check and returns an empty string, not null, for a project
            // parent.
            builder.Register(c =>
            {
                var entityCreatedDeletedListener = c.Resolve<Model.EntityCreatedDeletedListener<Contract.Model.Process.IProcess>>();
                return c.Resolve<Model.RealmParentChildChildrenObserver<Contract.Model.Process.IProcess>>(
                    new global::Autofac.Core.Parameter[]
                    {
                        TypedParameter.From<Func<Type, bool>>(
                            parentType => parentType.IsAssignableFrom(typeof(Contract.Model.Project.IProject))
                                          || parentType.IsAssignableFrom(typeof(Contract.Model.Drawing.IDrawing))
                                          || parentType.IsAssignableFrom(typeof(Contract.Model.Location.ILocation))),
                        TypedParameter.From<Func<Realms.Realm, Type, Contract.Model.Process.IProcess, string>>(
                            (realm, parentType, process) =>
                            {
                                // Because this read comes first, a process with no stored record
                                // fails even when asked about its project parent.
                                var p = realm.Find<Data.RealmDatabase.Model.Process.RealmProcess>(process.Id);
                                if (parentType.IsAssignableFrom(
                                    typeof(Contract.Model.Project.IProject)))
                                {
                                    return "";
                                }

                                // Location is tested before drawing, so a parent type assignable
                                // from both interfaces gets the location id.
                                if (parentType.IsAssignableFrom(
                                    typeof(Contract.Model.Location.ILocation)))
                                {
                                    return p.LocationId;
                                }

                                if (parentType.IsAssignableFrom(
                                    typeof(Contract.Model.Drawing.IDrawing)))
                                {
                                    return p.DrawingId;
                                }

                                return null;
                            }),
                        TypedParameter.From<
                            IObservable<EntitySynchronizer.Contract.Observer.IEntityChild<Contract.Model.Process.IProcess>
                            >>(entityCreatedDeletedListener.EntityObservable)
                    });
            });
            
            #endregion
            
            #region Process Profile

            // Process profiles accept only a project parent, and the lookup returns an empty
            // string for every call without touching the realm.
            builder.Register(c =>
            {
                var entityCreatedDeletedListener = c.Resolve<Model.EntityCreatedDeletedListener<Contract.Model.Process.IProcessProfile>>();
                return c.Resolve<Model.RealmParentChildChildrenObserver<Contract.Model.Process.IProcessProfile>>(
                    new global::Autofac.Core.Parameter[]
                    {
                        TypedParameter.From<Func<Type, bool>>(
                            parentType => parentType.IsAssignableFrom(typeof(Contract.Model.Project.IProject))),
                        TypedParameter.From<Func<Realms.Realm, Type, Contract.Model.Process.IProcessProfile, string>>(
                            ((realm, parentType, processProfile) =>
                            {
                                return "";
                            })),
                        TypedParameter.From<
                            IObservable<
                                EntitySynchronizer.Contract.Observer.IEntityChild<
                                    Contract.Model.Process.IProcessProfile>>>(entityCreatedDeletedListener
                            .EntityObservable)
                    });
            });
            #endregion
            
            #region Process Template

            // Process templates are handled exactly like process profiles: project parent only,
            // empty string for every lookup.
            builder.Register(c =>
            {
                var entityCreatedDeletedListener = c.Resolve<Model.EntityCreatedDeletedListener<Contract.Model.Process.IProcessTemplate>>();
                return c.Resolve<Model.RealmParentChildChildrenObserver<Contract.Model.Process.IProcessTemplate>>(
                    new global::Autofac.Core.Parameter[]
                    {
                        TypedParameter.From<Func<Type, bool>>(
                            parentType => parentType.IsAssignableFrom(typeof(Contract.Model.Project.IProject))),
                        TypedParameter.From<Func<Realms.Realm, Type, Contract.Model.Process.IProcessTemplate, string>>(
                            ((realm, parentType, processTemplate) =>
                            {
                                return "";
                            })),
                        TypedParameter.From<
                            IObservable<EntitySynchronizer.Contract.Observer.IEntityChild<Contract.Model.Process.IProcessTemplate>>>(entityCreatedDeletedListener.EntityObservable)
                    });
            });
            #endregion
            
            #region Document
            
            // Repository documents can sit under another repository document (a folder) or under a
            // bundle. The predicate uses IsAssignableFrom, but the lookup below compares types
            // with ==, so a base interface of either type passes the predicate and then gets null.
            builder.Register(c =>
            {
                var entityCreatedDeletedListener = c.Resolve<Model.EntityCreatedDeletedListener<Contract.Model.Document.IDocumentFromRepository>>();
                return c.Resolve<Model.RealmParentChildChildrenObserver<Contract.Model.Document.IDocumentFromRepository>>(
                    new global::Autofac.Core.Parameter[]
                    {
                        TypedParameter.From<Func<Type, bool>>(
                            parentType => parentType.IsAssignableFrom(typeof(Contract.Model.Document.IDocumentFromRepository)) ||
                                          parentType.IsAssignableFrom(typeof(Contract.Model.Bundle.IBundle))),
                        TypedParameter.From<Func<Realms.Realm, Type, Contract.Model.Document.IDocumentFromRepository, string>>(
                            ((realm, parentType, document) =>
                            {
                                if (parentType == typeof(Contract.Model.Document.IDocumentFromRepository))
                                {
                                    // The parent folder id comes straight from the stored document
                                    // record; a missing record throws here.
                                    var d = realm.Find<Data.RealmDatabase.Model.Document.RealmDocument>(document.Id);
                                    return d.ParentFolderId;
                                }
                                if (parentType == typeof(Contract.Model.Bundle.IBundle))
                                {
                                    // Bundle membership is stored as separate link rows, so the
                                    // link is found by scanning for the document's id; if a
                                    // document has several links, only the first row's BundleId is
                                    // returned.
                                    var d = realm.All<Data.RealmDatabase.Model.Bundle.RealmDocumentBundle>()
                                        .Where(db => db.DocumentId == document.Id).FirstOrDefault();
                                    // With no link row, FirstOrDefault gives null and the
                                    // null-conditional turns that into a null parent id.
                                    return d?.BundleId;
                                }

                                return null;
                            })),
                        TypedParameter.From<
                            IObservable<EntitySynchronizer.Contract.Observer.IEntityChild<Contract.Model.Document.IDocumentFromRepository>>>(entityCreatedDeletedListener.EntityObservable)
                    });
            });
            #endregion
            
            #region Bundle
            
            // Bundles accept only a project parent and their lookup returns null for every call,
            // unlike profiles and templates, which return an empty string.
            builder.Register(c =>
            {
                var entityCreatedDeletedListener = c.Resolve<Model.EntityCreatedDeletedListener<Contract.Model.Bundle.IBundle>>();
                return c.Resolve<Model.RealmParentChildChildrenObserver<Contract.Model.Bundle.IBundle>>(
                    new global::Autofac.Core.Parameter[]
                    {
                        TypedParameter.From<Func<Type, bool>>(
                            parentType => parentType.IsAssignableFrom(typeof(Contract.Model.Project.IProject))),
                        TypedParameter.From<Func<Realms.Realm, Type, Contract.Model.Bundle.IBundle, string>>(
                            ((realm, parentType, document) =>
                            {
                                return null;
                            })),
                        TypedParameter.From<
                            IObservable<EntitySynchronizer.Contract.Observer.IEntityChild<Contract.Model.Bundle.IBundle>>>(entityCreatedDeletedListener.EntityObservable)
                    });
            });
            #endregion
            
            #region Subcategory
            
            // Subcategories accept only a project parent and always get an empty-string parent id;
            // the lambda's third parameter name is not used.
            builder.Register(c =>
            {
                var entityCreatedDeletedListener = c.Resolve<Model.EntityCreatedDeletedListener<Contract.Model.Category.ISubcategory>>();
                return c.Resolve<Model.RealmParentChildChildrenObserver<Contract.Model.Category.ISubcategory>>(
                    new global::Autofac.Core.Parameter[]
                    {
                        TypedParameter.From<Func<Type, bool>>(
                            parentType => parentType.IsAssignableFrom(typeof(Contract.Model.Project.IProject))),
                        TypedParameter.From<Func<Realms.Realm, Type, Contract.Model.Category.ISubcategory, string>>(
                            ((realm, parentType, team) =>
                            {
                                return "";
                            })),
                        TypedParameter.From<
                            IObservable<EntitySynchronizer.Contract.Observer.IEntityChild<Contract.Model.Category.ISubcategory>>>(entityCreatedDeletedListener.EntityObservable)
                    });
            });
            #endregion
        }
    }
}
