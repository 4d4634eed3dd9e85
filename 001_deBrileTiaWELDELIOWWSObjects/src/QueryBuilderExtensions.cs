using System;
using System.Collections.Generic;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.Core.Mapper;

namespace de.BrileTia.WELDELIO.WWS.Objects
{
    /// <summary>
    /// Shared helpers that add a selected field and a join for a related table in one step.
    /// </summary>
    public static class QueryBuilderExtensions
    {
        /// <summary>
        /// Fügt einen Select und einen Join des <see cref="MappableObject"/> vom Typen sowohl der Nested-Property als auch des Parent <paramref name="O"/> hinzu
        /// </summary>
        /// <typeparam name="T">Der <see cref="Type"/> des Parents indem ein Objekt vom Type des <see cref="MappableObject"/> <paramref name="O"/> verschachtelt vorliegt</typeparam>
        /// <typeparam name="O">Der Type eines <see cref="MappableObject"/> welcher für den Select/Join benutzt wird</typeparam>
        /// <param name="builder"></param>
        /// <param name="isOptional">Soll ein LEFT JOIN angelegt werden</param>
        /// <param name="nameofTProperty">Der Name des FremdSchlüssels im Type <see cref="T"/></param>
        /// <param name="nameofOProperty">Der Name des PrimaryKeys im Type <see cref="O"/></param>
        /// <param name="fields">Die zu selektierenden <see cref="SelectField"/> aus dem <see cref="MappableObject"/> <paramref name="O"/></param>
        /// <returns></returns>
        public static SelectBuilder AddSelectAndJoin<T, O>(this SelectBuilder builder, Boolean isOptional, String nameofTProperty, String nameofOProperty, params ISelectField[] fields)
            where T : MappableObject
            where O : MappableObject
        {
            // The short form treats T and O as both parent and nested type, i.e. the join is not
            // on a nested property.
            return builder.AddSelectAndJoin<T, T, O, O>(isOptional, nameofTProperty, nameofOProperty, fields);
        }

        /// <summary>
        /// Fügt einen Select und einen Join des <see cref="MappableObject"/> vom Typen <paramref name="ONested"/> hinzu.
        /// </summary>
        /// <typeparam name="TParentObject">Der <see cref="Type"/> des Parents indem ein Objekt vom Type <paramref name="ONested"/> verschachtelt vorliegt</typeparam>
        /// <typeparam name="TNested">Der <see cref="Type"/> der Nested-Property vom Type <see cref="TParentObject"/> welche vom Type <see cref="ONested"/> ist</typeparam>
        /// <typeparam name="OParentObject">Der Type des <see cref="MappableObject"/> welcher für den Select/Join benutzt wird</typeparam>
        /// <typeparam name="ONested">Der Type des zu selektierenden <see cref="MappableObject"/></typeparam>
        /// <param name="builder"></param>
        /// <param name="isOptional">Soll ein LEFT JOIN angelegt werden</param>
        /// <param name="nameofTProperty">Der Name des FremdSchlüssels im Type <see cref="TParentObject"/></param>
        /// <param name="nameofOProperty">Der Name des PrimaryKeys im Type <see cref="OParentObject"/></param>
        /// <param name="fields">Die zu selektierenden <see cref="SelectField"/> aus dem <see cref="MappableObject"/> <paramref name="ONested"/></param>
        /// <returns></returns>
        public static SelectBuilder AddSelectAndJoin<TParentObject, TNested, OParentObject, ONested>(this SelectBuilder builder, Boolean isOptional, String nameofTProperty, String nameofOProperty, params ISelectField[] fields)
            where TParentObject : MappableObject
            where TNested : MappableObject
            where OParentObject : MappableObject
            where ONested : MappableObject
        {
            // The fields are added before the join is built; the builder's field list is first
            // turned into a FieldCollection if needed.
            builder.GetFieldsAsFieldCollection().AddRange(fields);

            // The existing FROM part becomes the left side of the new join, so the joins build up
            // in the order of the calls.
            builder.From = new JoinBuilder()
            {
                Left = builder.From,
                Join = isOptional ? Join.Left : Join.Inner,
                Right = TableName.FromMappableObject<OParentObject>(),
                On = FieldComparer.FromNestedMappableObject<TParentObject, TNested, OParentObject, ONested>(nameofTProperty, Operator.Equal, nameofOProperty)
            };

            return builder;
        }

        /// <summary>
        /// Fügt einen Select und einen Join des <see cref="MappableObjectID"/> vom Typen des NestedObjecten hinzu
        /// </summary>
        /// <typeparam name="T">Der <see cref="Type"/> des Parents indem ein Objekt vom Type des <see cref="MappableObjectID"/> <paramref name="O"/> verschachtelt vorliegt</typeparam>
        /// <typeparam name="O">Der Type eines <see cref="MappableObjectID"/> welcher für den Select/Join benutzt wird</typeparam>
        /// <param name="builder"></param>
        /// <param name="isOptional">Soll ein LEFT JOIN angelegt werden</param>
        /// <param name="nameofTProperty">Der Name des FremdSchlüssels im Type <see cref="T"/></param>
        /// <param name="fields">Die zu selektierenden <see cref="SelectField"/> aus dem <see cref="MappableObject"/> <paramref name="O"/></param>
        /// <returns></returns>
        public static SelectBuilder AddSelectAndJoinID<T, O>(this SelectBuilder builder, Boolean isOptional, String nameofTProperty, params ISelectField[] fields)
            where T : MappableObject
            where O : MappableObjectID
        {
            return builder.AddSelectAndJoinID<T, T, O, O>(isOptional, nameofTProperty, fields);
        }

        /// <summary>
        /// Like AddSelectAndJoin, but always joins on the ID of OParentObject.
        /// </summary>
        public static SelectBuilder AddSelectAndJoinID<TParentObject, TNested, OParentObject, ONested>(this SelectBuilder builder, Boolean isOptional, String nameofTProperty, params ISelectField[] fields)
            where TParentObject : MappableObject
            where TNested : MappableObject
            where OParentObject : MappableObjectID
            where ONested : MappableObjectID
        {
            return builder.AddSelectAndJoin<TParentObject, TNested, OParentObject, ONested>(isOptional, nameofTProperty, nameof(MappableObjectID.ID), fields);
        }

        /// <summary>
        /// Always returns the collection that the builder now holds, so anything added to it
        /// becomes part of the SELECT.
        /// </summary>
        public static FieldCollection GetFieldsAsFieldCollection(this SelectBuilder builder)
        {
            FieldCollection result;
            builder.GetFieldsAsFieldCollection(out result);
            return result;
        }

        public static void GetFieldsAsFieldCollection(this SelectBuilder builder, out FieldCollection collection)
        {
            // When Fields is not yet a FieldCollection, the old value is wrapped in a new
            // collection that replaces it, so fields already selected are kept.
            if (!(builder.Fields is FieldCollection temp))
            {
                FieldCollection newCollection = new FieldCollection();
                newCollection.Add(builder.Fields);
                collection = newCollection;
                builder.Fields = collection;
            }
            else
                collection = temp;
        }
    }
}
